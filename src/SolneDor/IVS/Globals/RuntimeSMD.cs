/*
 * Video-analysis runtime entity whose getName wraps the base Name and ID in its own label.
 */
namespace SolneDor.IVS.Globals
{
  public class RuntimeSMD : RuntimeVideoAnalysis
  {
    protected override string getName()
    {
      return "Runtime SolneDor Motion Detection<" + base.Name + "/" + base.ID + ">";
    }
  }
}
