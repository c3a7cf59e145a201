/*
 * Stores a holiday calendar as whole-day offsets from 1970-01-01, kept in an ArrayList of ints,
 * which is what gets serialized to XML. Holidates converts that list to and from DateTime values,
 * and IsHolidate and IsHoliday answer lookups against it. beforeSerialize sorts the list before it
 * is written out. Copying goes through createCopy and doCopy, which append the day numbers to the
 * new calendar's empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using log4net;

namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class Calendar : Entity
  {
    #region Members

    private const string _class = "Calendar";

    /// <summary>
    /// holidays are stored as offset to 1.1.1970
    /// a holiday xmas for 2005 would be 13142
    /// </summary>
    [XmlElement(typeof(int))]
    public ArrayList Holidays;

    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    #endregion Members

    #region Properties / Constructors

    protected override string getName()
    {
      return "Calendar<" + Name + "/" + ID + ">";
    }

    // for serialization
    public Calendar()
      : this(-1, "unnamed")
    {
    }

    /// <summary>
    /// 1051 is the default media ID for calendars. The parameterless constructor reaches it with ID
    /// -1 and name "unnamed".
    /// </summary>
    public Calendar(long id, string name)
      : this(id, name, 1051 )
    {
    }

    public Calendar(long id, string name, long mediaID)
      : base(id, name, EntityType.Calendar, mediaID )
    {
      // Starts empty so that IsHoliday, beforeSerialize and doCopy always find a list to work on.
      Holidays = new ArrayList();
    }

    /// <summary>
    /// Sorts the Holidays; is called by parent
    /// </summary>
    protected override void beforeSerialize()
    {
      base.beforeSerialize();
      // Sorting uses the default comparer, which orders the boxed ints ascending.
      Holidays.Sort();
    }

    [XmlIgnore]
    public IList<DateTime> Holidates
    {
      get
      {
        // The getter builds a new list on each call, so changes to the returned list don't reach
        // Holidays; assign a list through the setter instead.
        IList<DateTime> loHolidates = new List<DateTime>();
        foreach (int lvHoliday in this.Holidays)
        {
          loHolidates.Add(_reference + new TimeSpan(lvHoliday, 0, 0, 0, 0));
        }
        return loHolidates;
      }
      set
      {
        // The setter replaces the whole list. Each date is cut to whole days since the reference,
        // which drops the time of day for dates after it: 1970-01-03 12:00 is 2.5 days and is
        // stored as 2.
        this.Holidays.Clear();
        foreach (DateTime lvHolidate in value)
        {
          this.Holidays.Add((int)(lvHolidate - _reference).TotalDays);
        }
      }
    }

    /// <summary>
    /// Midnight of 1970-01-01; all day numbers count from here.
    /// </summary>
    private static readonly DateTime _reference = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    #endregion Properties / Constructors

    #region Methods

    public bool IsHolidate(DateTime date)
    {
      // Uses the same conversion as the Holidates setter, so a date matches whenever its day
      // number is in the list.
      return IsHoliday((int)(date - _reference).TotalDays);
    }

    public bool IsHoliday(int i)
    {
      // ArrayList.Contains compares with Equals, so the int argument matches a boxed int of the
      // same value.
      return Holidays != null && Holidays.Contains(i);
    }

    #region Copy methods
    
    protected override IEntity createCopy()
    {
      string loMethodName = "[" + getName() + ".createCopy]";
      return new Calendar();
    }
    
    protected override void doCopy(ref IEntity copy)
    {
      string loMethodName = "[" + getName() + ".doCopy]";

      if (copy is Calendar)
      {
        Calendar lcCopy = (Calendar)copy;
        // The new calendar's list was created empty by its constructor, so AddRange leaves it
        // holding the same day numbers.
        lcCopy.Holidays.AddRange(this.Holidays);
      }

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

		  // No calendar field is compared with the ID; only the base check applies.
		  if ( base.IsAffectedBy(entityID) )
		    return true ;

		  if (_log.IsDebugEnabled)
		    _log.Debug(loMethodName + " return false");

		  return false;
    }

    #endregion Is...

    #endregion Methods
  }

}
