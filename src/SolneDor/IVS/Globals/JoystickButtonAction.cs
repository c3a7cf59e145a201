/*
 * Defines the XML-serializable base type for joystick button actions and a catalogue of every
 * action offered for selection. Action subtypes are stored as JoystickButtonAction, so
 * XmlSerializer relies on the XmlInclude list on the class to recognise each derived type it
 * meets. GetAll builds the catalogue as new objects, each tagged with a Category and Type.
 * GetCategoryName and GetTypeName turn those enum values into display text by looking up a
 * resource key built from the enum value's name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Contains the serializable basic settings for button actions
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PresetAction))]
    [XmlInclude(typeof(GridObjectSelectFormAction))]
    [XmlInclude(typeof(ChangeModeAction))]
    [XmlInclude(typeof(GridObjectSelectAction))]
    [XmlInclude(typeof(ShowEntityAction))]
    [XmlInclude(typeof(SolneDorButtonAction))]
    [XmlInclude(typeof(GridObjectShowInFocusTile))]
    [XmlInclude(typeof(ShowCameraAction))]
    public class JoystickButtonAction
    {
        /// <summary>
        /// Category groups actions for display. Type chooses the action itself.
        /// </summary>
        public JoystickButtonActionCategory Category;
        /// <summary>
        /// A public field, so XmlSerializer writes it as an element, and enum values are written by
        /// name. Renaming a JoystickButtonActionType value therefore stops stored configurations
        /// that use the old name from loading, not just the display-name lookup.
        /// </summary>
        public JoystickButtonActionType Type;
        /// <summary>
        /// Serialized with the rest of the action. GetAll never assigns it, so each plain
        /// JoystickButtonAction in the catalogue starts with false, and subclasses keep whatever
        /// their constructor leaves.
        /// </summary>
        public bool ButtonDown;

        /// <summary>
        /// The display name comes from a resource key built from the enum name, so renaming an enum
        /// value also needs a matching resource entry.
        /// </summary>
        public static string GetCategoryName(JoystickButtonActionCategory c)
        {
            // The key prefix is "JoystickActionCategory.", with no "Button" in it. Example:
            // Archive gives the key "JoystickActionCategory.Archive".
            return Constants.GetString("JoystickActionCategory." + c.ToString());
        }
        /// <summary>
        /// Resolves an action type's display text the same way as GetCategoryName, but with its own
        /// key prefix.
        /// </summary>
        public static string GetTypeName(JoystickButtonActionType t)
        {
            // Example: ModeLive gives the key "JoystickButtonActionType.ModeLive". This prefix
            // differs from the category one, so the two sets of resource keys stay separate.
            return Constants.GetString("JoystickButtonActionType." + t.ToString());
        }
        /// <summary>
        /// Builds a fresh list of every selectable action on each call, so callers can change items
        /// without affecting others.
        /// </summary>
        public static IEnumerable<JoystickButtonAction> GetAll()
        {
            // The order of the Add calls below is the order callers receive, 38 entries in all.
            // The result is returned as a List typed as IEnumerable, so it can be enumerated more
            // than once.
            List<JoystickButtonAction> selectables = new List<JoystickButtonAction>();
            // Subclasses such as ShowCameraAction are added without setting Category or Type here.
            JoystickButtonAction temp = new ShowCameraAction();
            // One temp variable is reused for every entry. Each Add keeps a reference to the
            // current object, and temp is then pointed at a new instance before any field is set
            // again. Skipping a "new" would make the following assignments change the entry
            // already added.
            selectables.Add(temp);
            temp = new ShowEntityAction();
            // The three ShowEntityAction entries differ only in Type. Category is not assigned
            // here, so it is whatever the subclass leaves.
            temp.Type = JoystickButtonActionType.ShowLayer;
            selectables.Add(temp);
            temp = new ShowEntityAction();
            temp.Type = JoystickButtonActionType.ShowMap;
            selectables.Add(temp);
            temp = new ShowEntityAction();
            temp.Type = JoystickButtonActionType.ShowWebsite;
            selectables.Add(temp);
            // Added with neither Category nor Type assigned here, like ShowCameraAction.
            temp = new SolneDorButtonAction();
            selectables.Add(temp);
            // Plain actions need both Category and Type set, because the base class has no
            // defaults for them.
            temp = new JoystickButtonAction();
            // Mouse emulation group, three entries: the emulation itself and left and right
            // clicks.
            temp.Category = JoystickButtonActionCategory.MouseEmulation;
            temp.Type = JoystickButtonActionType.MouseEmulation;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.MouseEmulation;
            temp.Type = JoystickButtonActionType.MouseEmulationClickLeft;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.MouseEmulation;
            temp.Type = JoystickButtonActionType.MouseEmulationClickRight;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            // PTZ group, covering preset, home, continuous zoom, 0 Lux on and off, iris and focus.
            // Each direction pair is two separate entries, one per Type value.
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZPreset;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZHome;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZContinousZoomPlus;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZContinousZoomMinus;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZ0LuxOn;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZ0LuxOff;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZIrisPlus;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZIrisMinus;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZFocusPlus;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZFocusMinus;
            selectables.Add(temp);
            // PTZFocusMinus appears here a second time, so the list shows it twice.
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.PTZAction;
            temp.Type = JoystickButtonActionType.PTZFocusMinus;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            // Archive group, twelve entries, running from timeline update and zoom through
            // playback direction, stepping and pause to the synchronized, realtime speed and
            // gap-jumping toggles.
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveTimelineUpdate;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveTimelineZoomIn;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveTimelineZoomOut;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchivePlayBackwards;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchivePlayForwards;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveAlarmForwards;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveSingleStepBackwards;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveSingleStepForwards;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchivePause;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveSynchronizedToggle;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveSpeedSetRealtime;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.Archive;
            temp.Type = JoystickButtonActionType.ArchiveJumpGapsToggle;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            // Mode switching group, with one entry per mode: live, archive, report and
            // configuration.
            temp.Category = JoystickButtonActionCategory.ChangeMode;
            temp.Type = JoystickButtonActionType.ModeLive;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.ChangeMode;
            temp.Type = JoystickButtonActionType.ModeArchive;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.ChangeMode;
            temp.Type = JoystickButtonActionType.ModeReport;
            selectables.Add(temp);
            temp = new JoystickButtonAction();
            temp.Category = JoystickButtonActionCategory.ChangeMode;
            temp.Type = JoystickButtonActionType.ModeConfiguration;
            selectables.Add(temp);
            // The XmlInclude attributes on this class must list every subclass added here, or XML
            // serialization will fail for that action.
            temp = new GridObjectSelectAction();
            // Grid object group. Unlike the other subclass entries above, these three subclasses
            // get both Category and Type assigned here.
            temp.Category = JoystickButtonActionCategory.GridObject;
            temp.Type = JoystickButtonActionType.GridObjectSelect;
            selectables.Add(temp);
            temp = new GridObjectSelectFormAction();
            temp.Category = JoystickButtonActionCategory.GridObject;
            temp.Type = JoystickButtonActionType.GridObjectSelectForm;
            selectables.Add(temp);
            temp = new GridObjectShowInFocusTile();
            temp.Category = JoystickButtonActionCategory.GridObject;
            temp.Type = JoystickButtonActionType.GridObjectShowInFocusTile;
            selectables.Add(temp);
            // A new list is built on every call, so callers can change or keep the returned
            // actions without affecting the result of a later call.
            return selectables;
        }
    }
}
