using System;
using System.Windows.Forms;

namespace SolneDor.SolneDorClasses
{
	/// <summary>
	/// The browser of a web-page tile: setting HomePage shows that page.
	/// </summary>
	public class SolneDorWebBrowser : WebBrowser
	{
		private string homePage;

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
	}
}
