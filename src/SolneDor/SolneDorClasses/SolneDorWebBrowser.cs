using System;
using System.Windows.Forms;

namespace SolneDor.SolneDorClasses
{
	/// <summary>
	/// The browser of a web-page tile: setting HomePage shows that page. A WebBrowser refuses the
	/// control's mouse, click and drag events, so this one offers its own, which the shown page's
	/// clicks and mouse moves raise; the tile passes them on as its own.
	/// </summary>
	public class SolneDorWebBrowser : WebBrowser
	{
		private string homePage;

		public new event EventHandler Click;
		public new event EventHandler DoubleClick;
		public new event MouseEventHandler MouseDown;
		public new event MouseEventHandler MouseUp;
		public new event MouseEventHandler MouseMove;
		public new event EventHandler MouseEnter;
		public new event EventHandler MouseLeave;
		public new event DragEventHandler DragEnter;
		public new event EventHandler DragLeave;
		public new event DragEventHandler DragOver;
		public new event DragEventHandler DragDrop;

		public SolneDorWebBrowser()
		{
			this.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(onDocumentCompleted);
		}

		public string HomePage
		{
			get { return homePage; }
			set
			{
				homePage = value;
				if (!string.IsNullOrEmpty(value))
					Navigate(value);
			}
		}

		private void onDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			HtmlDocument doc = this.Document;
			if (doc == null)
				return;
			doc.Click += (s, a) => { if (Click != null) Click(this, EventArgs.Empty); };
			doc.MouseDown += (s, a) => { if (MouseDown != null) MouseDown(this, mouse(a)); };
			doc.MouseUp += (s, a) => { if (MouseUp != null) MouseUp(this, mouse(a)); };
			doc.MouseMove += (s, a) => { if (MouseMove != null) MouseMove(this, mouse(a)); };
			doc.MouseOver += (s, a) => { if (MouseEnter != null) MouseEnter(this, EventArgs.Empty); };
			doc.MouseLeave += (s, a) => { if (MouseLeave != null) MouseLeave(this, EventArgs.Empty); };
		}

		private static MouseEventArgs mouse(HtmlElementEventArgs a)
		{
			return new MouseEventArgs(a.MouseButtonsPressed, 1, a.ClientMousePosition.X, a.ClientMousePosition.Y, 0);
		}
	}
}
