/*
 * Entity of type WebPage storing a URL, empty by default, with media ID 112.
 */
using System;

namespace SolneDor.IVS.Globals
{
	public class WebPage : Entity
	{
		public String URL = "";

		public WebPage(long id, String name)
			: base(id, name, EntityType.WebPage, 112L)
		{
		}

		public WebPage()
			: this(-1L, "WebPage")
		{
		}
	}
}
