/*
 * Text box that records a key combination instead of text. Key presses store the Ctrl and Alt
 * state plus the last non-modifier key, typed characters are suppressed, and the text is rebuilt
 * to show the combination; Ctrl+Alt+F5 shows "(STRG) + (ALT) + F5".
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace  SolneDor.IVS.Utils
{
	public class HotkeyTextBox : System.Windows.Forms.TextBox
	{
		private bool _modCtrl;
		private bool _modAlt;
		private Keys _code;
		private IContainer components;

		public HotkeyTextBox()
		{
			InitializeComponent();
			KeyPress+=new KeyPressEventHandler(this_KeyPress);
			KeyUp+=new KeyEventHandler(this_KeyUp);
			KeyDown+=new KeyEventHandler(this_KeyDown);
			redraw();
		}
		private void redraw()
		{
			string text="";
			if (_modCtrl)
				text="(STRG) + ";
			if (_modAlt)
				text+="(ALT) + ";
			// With no key set this appends Keys.None, so an empty hotkey shows "None".
			text+=_code;
			Text=text;
		}

		private void this_KeyDown(object sender, KeyEventArgs e)
		{
			_modCtrl=e.Control;
			_modAlt=e.Alt;
			// Pressing only Ctrl or Alt keeps the previous main key and updates just the
			// modifiers.
			if (e.KeyCode!=Keys.ControlKey && e.KeyCode!=Keys.Menu)
				_code=e.KeyCode;
			redraw();
		}

		private void this_KeyUp(object sender, KeyEventArgs e)
		{
		}

		private void this_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Every character is marked handled, so the text changes only through redraw.
			e.Handled=true;
		}

		public void ClearHotkey()
		{
			_modCtrl=false;
			_modAlt=false;
			_code=Keys.None;
			redraw();
		}

		public bool ModifierAlt
		{
			get {return _modAlt;}
			set {_modAlt=value;redraw();}
		}

		public bool ModifierControl
		{
			get {return _modCtrl;}
			set {_modCtrl=value;redraw();}
		}

		public Keys Key
		{
			get {return _code;}
			set {_code=value;redraw();}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
