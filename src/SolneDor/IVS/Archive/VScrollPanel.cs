/*
 * Stacks child controls vertically inside an inner panel and scrolls them by moving that panel up
 * whenever it is taller than this control. AddControl places each control below the lowest
 * existing one and grows the panel to fit. Each panel resize runs checkForScrollbar, which shows
 * or hides the scrollbar, narrows the panel to leave room for it and sets the bar's range from the
 * panel height. Children never move when scrolling. vScrollBar1_ValueChanged shifts the whole
 * panel to a Y equal to minus the bar's value, and ScrollIntoView adjusts that value to bring a
 * child into sight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

namespace SolneDor.IVS.Archive {
  [ToolboxItem( false )]
  public partial class VScrollPanel : UserControl {
    /// <summary>
    /// Supplies the class tag that starts every log message; a subclass can override it to change
    /// that tag.
    /// </summary>
    protected virtual string getName() {
      return _class;
    }

    const string _class = "VScrollPanel";

    private static readonly ILog _log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

    /// <summary>
    /// Goes up by one per added control and down by one per removed control, and RemoveControls
    /// sets it back to zero.
    /// </summary>
    int ctrlCount;

    public VScrollPanel() {
      InitializeComponent();

      // Starts with no scrollbar and a 1-pixel-high panel at the origin, so nothing needs
      // scrolling until controls make the panel taller.
      vScrollBar1.Visible = false;
      panel1.Location     = new System.Drawing.Point( 0, 0 );
      panel1.Size         = new System.Drawing.Size( this.Width, 1 );
      panel1.BackColor    = System.Drawing.Color.Black;
      this.BackColor      = System.Drawing.Color.Black;
    }

    public bool ScrollbarVisible {
      get {
        return vScrollBar1.Visible;
      }
    }

    public int ClientRectWidth {
      get {
        return panel1.Width;
      }
    }

    private void checkForScrollbar() {
      string _method = "[" + getName() + ".checkForScrollbar]";

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} this.Size   = {1}", _method, this.Size );
        _log.DebugFormat( "{0} panel1.Size = {1}", _method, this.panel1.Size );
      }

      // Scrolling is needed only when the panel is strictly taller than the control; equal heights
      // take the hide branch.
      if ( this.Height < this.panel1.Height ) {
        //-- Scrollbar should be visible --//
        if ( !vScrollBar1.Visible ) {
          //-- Make it visible --//
          this.vScrollBar1.Visible = true;
          // This resize raises panel1_SizeChanged and re-enters this method, but Visible is
          // already true by then, so the narrowing is not repeated.
          this.panel1.Size         = new System.Drawing.Size( this.Width - this.vScrollBar1.Width, this.panel1.Height );
        }

        vScrollBar1.Minimum = 0;
        // With Maximum at the panel height and LargeChange at the visible height, the highest
        // value a user can reach is Maximum - LargeChange + 1. For example, a 500-high panel in a
        // 150-high control scrolls from 0 to 351.
        vScrollBar1.Maximum = this.panel1.Height;
        vScrollBar1.LargeChange = this.Height;
        vScrollBar1.BringToFront();

        // After the panel shrinks, this pulls the value back to that limit. For example, a value
        // of 400 with the panel now 300 high and the control 150 high becomes 151.
        if ( vScrollBar1.Value > vScrollBar1.Maximum - vScrollBar1.LargeChange ) {
          vScrollBar1.Value = vScrollBar1.Maximum - vScrollBar1.LargeChange + 1;
        }

        // Reapplies the offset directly, because setting Value to an unchanged number raises no
        // ValueChanged event.
        this.vScrollBar1_ValueChanged( this, EventArgs.Empty );
      }
      else {
        //-- Hide scrollbar --//
        if ( vScrollBar1.Visible ) {
          this.vScrollBar1.Visible = false;
          this.panel1.Size         = new System.Drawing.Size( this.Width, this.panel1.Height );
        }

        // Without a scrollbar the content is pinned to the top, which undoes any earlier scroll
        // offset.
        this.panel1.Location = new System.Drawing.Point( 0, 0 );
      }

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} new panel1.Size = {1}", _method, this.panel1.Size );
      }
    }

    public void ScrollIntoView( Control ctrl ) {
      string _method = "[" + getName() + ".ScrollIntoView]";

      if ( !panel1.Controls.Contains( ctrl ) ) {
        _log.WarnFormat( "{0} Unknown Control: {1} / {2}", _method, ctrl.Name, ctrl );
        return;
      }

      // Panel Top is minus the scroll value, so this gives the control's top in this control's own
      // coordinates.
      var ctrlTop = panel1.Top + ctrl.Location.Y;
      var ctrlBottom = ctrlTop + ctrl.Height;

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} Checking {1},{2} against {3},{4}", _method, ctrlTop, ctrlBottom, this.Top, this.Bottom );
      }

      if ( ctrlTop >= 0 && ctrlBottom <= this.Height ) {
        _log.InfoFormat( "{0} Control already visible: {1} / {2}", _method, ctrl.Bounds, this.panel1.Bounds );
        return;
      }

      // A control above the view is scrolled until its top meets the top edge. Otherwise its
      // bottom is aligned with the bottom edge. For example, with a height of 150, top 120 and
      // bottom 180 add 30 to the value.
      if ( ctrlTop < 0 )
        vScrollBar1.Value += ctrlTop;
      else
        vScrollBar1.Value -= this.Height - ctrlBottom;
    }

    protected override void OnSizeChanged(EventArgs e) {
      string _method = "[" + getName() + ".OnSizeChanged]";

      base.OnSizeChanged( e );

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} this.Size   = {1}", _method, this.Size );
        _log.DebugFormat( "{0} panel1.Size = {1}", _method, this.panel1.Size );
      }

      // Matches the panel width to the space left of the bar, or to the full width when the bar is
      // hidden, before checking again.
      if ( vScrollBar1.Visible ) {
        this.panel1.Size = new System.Drawing.Size( vScrollBar1.Left, this.panel1.Height );
      }
      else {
        this.panel1.Size = new System.Drawing.Size( this.Width, this.panel1.Height );
      }

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} new panel1.Size = {1}", _method, this.panel1.Size );
      }

      this.checkForScrollbar();
    }

    private void panel1_SizeChanged(object sender, EventArgs e) {
      string _method = "[" + getName() + ".panel1_SizeChanged]";

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} this.Size   = {1}", _method, this.Size );
        _log.DebugFormat( "{0} panel1.Size = {1}", _method, this.panel1.Size );
      }

      this.checkForScrollbar();
    }

    internal void RemoveControls() {
      ctrlCount = 0;
      this.panel1.Controls.Clear();
      // A zero height leads to checkForScrollbar through panel1_SizeChanged, which hides the bar
      // and resets the panel position.
      this.panel1.Size = new System.Drawing.Size( this.Width, 0 );
    }

    internal void RemoveControl( Control ctrl ) {
      string _method = "[" + getName() + ".RemoveControl]";

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} {1}", _method, ctrl );
      }

      this.panel1.Controls.Remove( ctrl );

      // The new height is the lowest bottom among the remaining controls; the others keep their
      // positions, so the removed control's gap stays.
      int newTop = 0;
      foreach ( Control control in this.panel1.Controls ) {
        newTop = Math.Max( newTop, control.Bottom );
      }

      ctrlCount--;

      this.panel1.Size = new System.Drawing.Size( this.Width, newTop );
      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} panel1.Size = {1}", _method, this.panel1.Size );
      }

      this.OnSizeChanged( EventArgs.Empty );
    }

    internal void AddControls( IEnumerable<Control> controls ) {
      foreach ( Control ctrl in controls ) {
        this.AddControl( ctrl );
      }
    }

    internal void AddControl( Control ctrl ) {
      string _method = "[" + getName() + ".AddControl]";

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} {1}", _method, ctrl );
      }

      // Each new row is placed below the lowest existing row.
      int rowTop = panel1.DisplayRectangle.Top;
      foreach ( Control control in panel1.Controls ) {
        rowTop = Math.Max( rowTop, control.Bottom );
      }
      ctrl.Location = new System.Drawing.Point( 0, rowTop );
      // Right anchoring keeps each row following the panel width when the scrollbar appears or
      // disappears.
      ctrl.Size = new System.Drawing.Size( panel1.DisplayRectangle.Width, ctrl.PreferredSize.Height );
      ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
      panel1.Controls.Add( ctrl );

      // Growing the panel raises panel1_SizeChanged, so the scrollbar state is updated after every
      // added control.
      panel1.Size = new System.Drawing.Size( panel1.Width, ctrl.Bottom );

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} Control Bounds = {1}, Panel Bounds = {2}", _method, ctrl.Bounds, panel1.Bounds );
      }

      ctrlCount++;
    }

    private void vScrollBar1_ValueChanged(object sender, EventArgs e) {
      string _method = "[" + getName() + ".ScrollIntoView]";

      if ( _log.IsDebugEnabled ) {
        _log.DebugFormat( "{0} Value = {1}, Min = {2}, Max = {3}", _method, vScrollBar1.Value, vScrollBar1.Minimum, vScrollBar1.Maximum );
      }

      // For example, a value of 100 moves the panel up 100 pixels, so content at panel Y 100
      // appears at the top edge.
      this.panel1.Location = new System.Drawing.Point( 0, -1 * vScrollBar1.Value );
    }
  }
}
