/*
 * Plain settings holder for the CCR module: mail server and sender details, XML export options,
 * SQL connection values, and the list of available engines with the selected one. Its only
 * behavior comes from field defaults, such as SMTP port 25 and an export path of c:\.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Core entity holding some specific attributes. 
	/// </summary>
	public class RuntimeCCR : Entity
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "CCRModul";

        protected override string getName() { return "CCRModul<" + this.Name + "/" + this.ID + ">"; }

		
		public string SMTPServer = "";
		public string User = "";
		public string UserP = "";
		public int SMTPPort = 25;
		public string SenderEmail = "";
		public string SenderName = "CCR";
		public bool XmlExportWithImages = false;
		public string XmlExportPath = "c:\\";
		public bool GapToSpace = true;

		public string SqlUrl = "";
		public string SqlUser = "";
		public string SqlTable = "";
		public string SqlDatabase = "";
		public string SqlPass = "";

		public List<string> Engines = new List<string>();
		public string selectedEngine = "";

		public RuntimeCCR():base()
		{
		}
	}
}
