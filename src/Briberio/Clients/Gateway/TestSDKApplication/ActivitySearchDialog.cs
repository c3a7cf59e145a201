using System;
using System.Drawing;
using System.Windows.Forms;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
	/// <summary>
	/// Shows the table of an activity search: one row per minute, hour, day or month, one cell per
	/// second, minute, hour or day, darker red for more activity, and each row's total and count
	/// of active cells.
	/// </summary>
	public class ActivitySearchDialog : System.Windows.Forms.Form
	{
        private const int RowLabelWidth = 40;
        private const int SumWidth = 130;

        private ActivitySearchEventArgs _activity;
        private int _maxValue;
        private int _cellWidth;
        private int _cellHeight;

		private System.Windows.Forms.Label _labelTitle;
		private System.Windows.Forms.Panel _panelTable;
		private System.Windows.Forms.Button _buttonClose;

		public ActivitySearchDialog(ActivitySearchEventArgs aActivity)
		{
            _activity = aActivity;
            for (int lRow = 0; lRow < _activity.RowCount; lRow++)
            {
                for (int lCol = 0; lCol < _activity.ColumnCount; lCol++)
                {
                    _maxValue = Math.Max(_maxValue, _activity.GetValue(lRow, lCol));
                }
            }
            _cellWidth = Math.Max(6, 540 / Math.Max(1, _activity.ColumnCount));
            _cellHeight = Math.Max(6, 420 / Math.Max(1, _activity.RowCount));

			InitializeComponent();

            _labelTitle.Text = string.Format("{0} activity of {1} from {2}", _activity.SearchType,
                                             DeviceName(_activity.ActivityProvider), _activity.SearchTime);
		}

        private static string DeviceName(IActivityProvider aProvider)
        {
            DeviceChannel lChannel = aProvider as DeviceChannel;
            return (lChannel != null && lChannel.Device != null) ? lChannel.Device.Name : string.Empty;
        }

        private void OnPanelTable_Paint(object sender, PaintEventArgs e)
        {
            Graphics lGraphics = e.Graphics;
            for (int lRow = 0; lRow < _activity.RowCount; lRow++)
            {
                int lTop = lRow * _cellHeight;
                if (_cellHeight >= 10 || lRow % 5 == 0)
                {
                    lGraphics.DrawString(lRow.ToString(), Font, Brushes.Black, 2, lTop - 2);
                }
                for (int lCol = 0; lCol < _activity.ColumnCount; lCol++)
                {
                    int lValue = _activity.GetValue(lRow, lCol);
                    int lShade = _maxValue > 0 ? 255 - (200 * lValue / _maxValue) : 255;
                    using (SolidBrush lBrush = new SolidBrush(lValue > 0 ? Color.FromArgb(255, lShade, lShade) : Color.WhiteSmoke))
                    {
                        lGraphics.FillRectangle(lBrush, RowLabelWidth + lCol * _cellWidth, lTop, _cellWidth - 1, _cellHeight - 1);
                    }
                }
                if (_cellHeight >= 10 || lRow % 5 == 0)
                {
                    lGraphics.DrawString(string.Format("{0} / {1}", _activity.GetRowSum(lRow), _activity.GetTimeSum(lRow)), Font, Brushes.Black,
                                         RowLabelWidth + _activity.ColumnCount * _cellWidth + 6, lTop - 2);
                }
            }
        }

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this._labelTitle = new System.Windows.Forms.Label();
            this._panelTable = new System.Windows.Forms.Panel();
            this._buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _labelTitle
            // 
            this._labelTitle.AutoSize = true;
            this._labelTitle.Location = new System.Drawing.Point(12, 9);
            this._labelTitle.Name = "_labelTitle";
            // 
            // _panelTable
            // 
            this._panelTable.Location = new System.Drawing.Point(12, 32);
            this._panelTable.Name = "_panelTable";
            this._panelTable.Size = new System.Drawing.Size(RowLabelWidth + _activity.ColumnCount * _cellWidth + SumWidth,
                                                            Math.Max(1, _activity.RowCount * _cellHeight));
            this._panelTable.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPanelTable_Paint);
            // 
            // _buttonClose
            // 
            this._buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._buttonClose.Location = new System.Drawing.Point(12, this._panelTable.Bottom + 10);
            this._buttonClose.Name = "_buttonClose";
            this._buttonClose.Size = new System.Drawing.Size(74, 28);
            this._buttonClose.Text = "Close";
            // 
            // ActivitySearchDialog
            // 
            this.AcceptButton = this._buttonClose;
            this.CancelButton = this._buttonClose;
            this.ClientSize = new System.Drawing.Size(this._panelTable.Right + 12, this._buttonClose.Bottom + 10);
            this.Controls.Add(this._labelTitle);
            this.Controls.Add(this._panelTable);
            this.Controls.Add(this._buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivitySearchDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Activity search";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
