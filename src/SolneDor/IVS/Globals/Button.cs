/*
 * Holds the configuration of a button entity: what it triggers (service actions, alarm and patrol
 * IDs, an external program, a URL), an optional camera assignment, a sort key and a hotkey. It
 * plugs into the Entity base through getName, createCopy and doCopy, which together produce a
 * field-by-field copy. IsAffectedBy tells whether an update to another entity with a given ID
 * touches this button.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace SolneDor.IVS.Globals
{
  public class Button : Entity
  {
    #region Members
    
    private const string _class = "Button";

    public ButtonType ButtonType;
    public string URL;
    /// <summary>
    /// Action and SecondAction may be null. IsAffectedBy reads only Action, through its ServiceID.
    /// </summary>
    public ServiceAction Action = null;
    public ServiceAction SecondAction = null;
    public bool UseSecondAction = false;
    /// <summary>
    /// These IDs default to -1. IsAffectedBy compares StartAlarmID, EndAlarmID and PatrolID
    /// directly with the updated ID, so a field left at its default matches only an update for ID
    /// -1.
    /// </summary>
    public long AlarmID = -1;
    public long StartAlarmID = -1;
    public long EndAlarmID = -1;
    public long PatrolID = -1;
    public bool AssignCam = false;
    public long AssignedCam = -1;
    public string ProgramName;
    public string ProgramArgs;
    public int SortKey = 0;

    /// <summary>
    /// HotKey is a Windows Forms key code. The two flags record whether Control and Alt are
    /// combined with it.
    /// </summary>
    public Keys HotKey = Keys.None ;
    public bool HotKeyModifierControl = false ;
    public bool HotKeyModifierAlt     = false ;
    
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    #endregion Members

    #region Properties / Constructors
    
    protected override string getName()
    {
      // Used as the prefix of log messages, e.g. "Button<Start/17>" for Name "Start" and ID 17.
      return "Button<" + Name + "/" + ID + ">";
    }

    public Button()
    {
      Type    = EntityType.Button;
      MediaID = 46;
    }
    #endregion Properties / Constructors

    #region Methods


    #region Copy methods

    protected override IEntity createCopy()
    {
      string loMethodName = "[" + getName() + ".createCopy]";
      // Only creates the empty instance of the right type; doCopy fills it in.
      return new Button();
    }
    
    protected override void doCopy(ref IEntity copy)
    {
      string loMethodName = "[" + getName() + ".doCopy]";

      if (copy is Button)
      {
        Button lcCopy = (Button)copy;
        lcCopy.ButtonType = this.ButtonType;
        lcCopy.URL = URL;
        // Action and SecondAction are assigned as references, so the copy and the original point
        // to the same action objects.
        lcCopy.Action = this.Action;
				lcCopy.SecondAction = this.SecondAction;
        lcCopy.UseSecondAction = this.UseSecondAction;
        lcCopy.AlarmID = AlarmID;
        lcCopy.StartAlarmID = StartAlarmID;
        lcCopy.EndAlarmID = EndAlarmID;
        lcCopy.PatrolID = PatrolID;
        lcCopy.AssignCam = AssignCam;
        lcCopy.AssignedCam = AssignedCam;
        lcCopy.ProgramName = ProgramName;
        lcCopy.ProgramArgs = ProgramArgs;
        lcCopy.SortKey = SortKey;
				lcCopy.HotKey = HotKey ;
				lcCopy.HotKeyModifierAlt = HotKeyModifierAlt ;
				lcCopy.HotKeyModifierControl = HotKeyModifierControl ;
      }

		  // The base part is copied whether or not the target is a Button.
		  base.doCopy(ref copy);
    }
    #endregion Copy methods 
    
    #region Is...

    /// <summary>
    /// Determines wether this entity is affected by an update of the entity with given ID
    /// </summary>
    /// <param name="entityID">the ID of the updated entity</param>
    /// <returns>true if affected</returns>
    public override bool IsAffectedBy(long entityID)
    {
      string loMethodName = "[" + getName() + ".IsAffectedBy]";
      
		  if (_log.IsDebugEnabled)
		    _log.Debug(loMethodName + " " + entityID);

		  // Whatever the base entity reports as affected counts first. The checks below add the
		  // action's service, the start and end alarm, and the patrol.
		  if ( base.IsAffectedBy(entityID) )
		    return true ;

		  // Action with given ID
		  if ( Action != null && 
		       Action.ServiceID == entityID )
		    return true ;

		  // alarm wit given ID
      if ( StartAlarmID == entityID )
        return true ;

		  // alarm wit given ID
      if ( EndAlarmID == entityID )
        return true ;

		  // patrol wit ginve ID
      if ( PatrolID == entityID )
        return true ;
      
		  if (_log.IsDebugEnabled)
		    _log.Debug(loMethodName + " return false");

		  return false;
    }

    #endregion Is...

    #endregion Methods
  }
}
