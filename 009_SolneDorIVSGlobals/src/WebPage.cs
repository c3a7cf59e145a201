using System;

namespace SolneDor.IVS.Globals
{
	public class WebPage : Entity
	{
		public String URL = "";

		public WebPage(long id, String name)
			: base(id, name, EntityType.WEBPAGE, 112L)
		{
		}

		public WebPage()
			: this(-1L, "WebPage")
		{
		}
	}
}
