/*
 * Lets the user pick a date on a month calendar and a time from hour, minute and second boxes. A
 * caller may assign SearchTime first to preset every control. After the form closes, the caller
 * reads DoSearch, which is true only after Search, and SearchTime, which holds the chosen date and
 * time. Cancel closes the form without changing either value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
	/// <summary>
	/// Dialog for selecting the date and time to search from.
	/// </summary>
	public class SearchDialog : System.Windows.Forms.Form
	{
        /// <summary>
        /// Stays false unless Search is clicked, so closing through Cancel reports that no search
        /// was chosen.
        /// </summary>
        private bool _doSearch = false;
        
        /// <summary>
        /// Starts as the construction time, but the controls show it only once SearchTime is
        /// assigned.
        /// </summary>
        private DateTime _searchTime = DateTime.Now;
        
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button _buttonSearch;
		private System.Windows.Forms.Button _buttonCancel;
		private System.Windows.Forms.MonthCalendar _monthCalendar;
		private System.Windows.Forms.NumericUpDown _numericUpDownHour;
		private System.Windows.Forms.NumericUpDown _numericUpDownMinute;
		private System.Windows.Forms.NumericUpDown _numericUpDownSecond;
		private System.Windows.Forms.Label _labelSeparator1;
		private System.Windows.Forms.Label _labelSeparator2;


		public SearchDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


        public bool DoSearch
        {
            get 
            {
                return _doSearch; 
            }
        }


        public DateTime SearchTime
        {
            get 
            {
                return _searchTime;
            }
            set
            {
                _searchTime = value;
                _monthCalendar.SelectionStart = value;
                _monthCalendar.SelectionEnd = value;
                _numericUpDownHour.Value = value.Hour;
                _numericUpDownMinute.Value = value.Minute;
                _numericUpDownSecond.Value = value.Second;
            }
        }


        private void OnButtonSearch_Click(object sender, System.EventArgs e)
        {
            // Only the date part of SelectionStart is used, and the time comes from the boxes. For
            // example, 5 March with boxes 14, 7 and 30 gives 5 March 14:07:30.
            _searchTime = new DateTime( _monthCalendar.SelectionStart.Year,
                                        _monthCalendar.SelectionStart.Month,
                                        _monthCalendar.SelectionStart.Day,
                                        (int)_numericUpDownHour.Value,
                                        (int)_numericUpDownMinute.Value,
                                        (int)_numericUpDownSecond.Value);
            // Set before Close so the flag is already true when the caller regains control.
            _doSearch = true;

            this.Close();
        }


        private void OnButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._buttonSearch = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._monthCalendar = new System.Windows.Forms.MonthCalendar();
            this._numericUpDownHour = new System.Windows.Forms.NumericUpDown();
            this._numericUpDownMinute = new System.Windows.Forms.NumericUpDown();
            this._numericUpDownSecond = new System.Windows.Forms.NumericUpDown();
            this._labelSeparator1 = new System.Windows.Forms.Label();
            this._labelSeparator2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownSecond)).BeginInit();
            this.SuspendLayout();
            // 
            // _buttonSearch
            // 
            this._buttonSearch.Location = new System.Drawing.Point(23, 227);
            this._buttonSearch.Name = "_buttonSearch";
            this._buttonSearch.Size = new System.Drawing.Size(74, 31);
            this._buttonSearch.TabIndex = 1;
            this._buttonSearch.Text = "Search";
            this._buttonSearch.UseVisualStyleBackColor = true;
            this._buttonSearch.Click += new System.EventHandler(this.OnButtonSearch_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Location = new System.Drawing.Point(103, 227);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(74, 31);
            this._buttonCancel.TabIndex = 2;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
            // 
            // _monthCalendar
            // 
            this._monthCalendar.Location = new System.Drawing.Point(18, 18);
            this._monthCalendar.Name = "_monthCalendar";
            this._monthCalendar.ShowWeekNumbers = true;
            this._monthCalendar.TabIndex = 3;
            // 
            // _numericUpDownHour
            // 
            this._numericUpDownHour.Location = new System.Drawing.Point(29, 186);
            this._numericUpDownHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this._numericUpDownHour.Name = "_numericUpDownHour";
            this._numericUpDownHour.Size = new System.Drawing.Size(39, 20);
            this._numericUpDownHour.TabIndex = 4;
            // 
            // _numericUpDownMinute
            // 
            this._numericUpDownMinute.Location = new System.Drawing.Point(82, 186);
            this._numericUpDownMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this._numericUpDownMinute.Name = "_numericUpDownMinute";
            this._numericUpDownMinute.Size = new System.Drawing.Size(39, 20);
            this._numericUpDownMinute.TabIndex = 5;
            // 
            // _numericUpDownSecond
            // 
            this._numericUpDownSecond.Location = new System.Drawing.Point(134, 186);
            this._numericUpDownSecond.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this._numericUpDownSecond.Name = "_numericUpDownSecond";
            this._numericUpDownSecond.Size = new System.Drawing.Size(39, 20);
            this._numericUpDownSecond.TabIndex = 6;
            // 
            // _labelSeparator1
            // 
            this._labelSeparator1.AutoSize = true;
            this._labelSeparator1.Location = new System.Drawing.Point(70, 188);
            this._labelSeparator1.Name = "_labelSeparator1";
            this._labelSeparator1.Size = new System.Drawing.Size(10, 13);
            this._labelSeparator1.TabIndex = 7;
            this._labelSeparator1.Text = ":";
            // 
            // _labelSeparator2
            // 
            this._labelSeparator2.AutoSize = true;
            this._labelSeparator2.Location = new System.Drawing.Point(123, 188);
            this._labelSeparator2.Name = "_labelSeparator2";
            this._labelSeparator2.Size = new System.Drawing.Size(10, 13);
            this._labelSeparator2.TabIndex = 8;
            this._labelSeparator2.Text = ":";
            // 
            // SearchDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(199, 268);
            this.ControlBox = false;
            this.Controls.Add(this._labelSeparator2);
            this.Controls.Add(this._labelSeparator1);
            this.Controls.Add(this._numericUpDownSecond);
            this.Controls.Add(this._numericUpDownMinute);
            this.Controls.Add(this._numericUpDownHour);
            this.Controls.Add(this._monthCalendar);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonSearch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SearchDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SearchDialog";
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownSecond)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
