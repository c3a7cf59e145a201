/*
 * Video analysis module entity: getName wraps the base Name and ID in a label, and the public
 * LastIP and LastConfigID start as empty and -1.
 */
namespace SolneDor.IVS.Globals
{
  using log4net;
  using System.Reflection;

  public class RuntimeVideoAnalysis : Entity
  {
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public string LastIP = "";
    public int LastConfigID = -1;

    private const string _class = "Video Analysis Modul";

    protected override string getName()
    {
      return "Video Analysis Modul<" + base.Name + "/" + base.ID + ">";
    }
  }
}
