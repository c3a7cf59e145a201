/*
 * Defines joystick button action types that extend JoystickButtonAction. Most constructors fix the
 * inherited Category and Type pair, and the fields hold what the action targets, such as an entity
 * ID or a preset, grid object or form index. ChangeModeAction is different: it derives its Type
 * from a DisplayMode. The XmlInclude attribute lets XmlSerializer read and write a
 * ShowCameraAction wherever a ShowEntityAction is declared.
 */
namespace SolneDor.IVS.Globals
{
    using System;

    public class ChangeModeAction : JoystickButtonAction
    {
        public ChangeModeAction()
        {
            // Only the category is fixed here; Type stays as the base class leaves it until
            // DisplayMode is set.
            Category = JoystickButtonActionCategory.ChangeMode;
        }

        public DisplayMode DisplayMode
        {
            get
            {
                // Any Type other than the four mode types reads back as DisplayMode.Unknown.
                switch (Type)
                {
                    case JoystickButtonActionType.ModeLive:
                        return DisplayMode.Live;
                    case JoystickButtonActionType.ModeArchive:
                        return DisplayMode.Archive;
                    case JoystickButtonActionType.ModeReport:
                        return DisplayMode.Report;
                    case JoystickButtonActionType.ModeConfiguration:
                        return DisplayMode.Configuration;
                    default:
                        return DisplayMode.Unknown;
                }
            }
            set
            {
                // Setting Unknown or any other unlisted mode leaves Type unchanged, so the getter
                // then still returns the previous mode.
                switch (value)
                {
                    case DisplayMode.Live:
                        Type = JoystickButtonActionType.ModeLive;
                        break;
                    case DisplayMode.Archive:
                        Type = JoystickButtonActionType.ModeArchive;
                        break;
                    case DisplayMode.Report:
                        Type = JoystickButtonActionType.ModeReport;
                        break;
                    case DisplayMode.Configuration:
                        Type = JoystickButtonActionType.ModeConfiguration;
                        break;
                }
            }
        }
    }

    [System.Xml.Serialization.XmlInclude(typeof(ShowCameraAction))]
    public class ShowEntityAction : JoystickButtonAction
    {
        /// <summary>
        /// ShowEntityAction has no constructor of its own, so it sets neither Category nor Type;
        /// ShowCameraAction sets both.
        /// </summary>
        public long EntityID;
        public int FormIndex;
    }

    public class ShowCameraAction : ShowEntityAction
    {
        public ShowCameraAction()
        {
            Category = JoystickButtonActionCategory.ShowCamera;
            Type = JoystickButtonActionType.ShowCamera;
        }

        public bool ShowInFlyout;
    }

    public class SolneDorButtonAction : JoystickButtonAction
    {
        public SolneDorButtonAction()
        {
            Category = JoystickButtonActionCategory.SolneDorButton;
            Type = JoystickButtonActionType.SolneDorButton;
        }

        public long EntityID;
    }


    public class PresetAction : JoystickButtonAction
    {
        public PresetAction()
        {
            // Presets belong to the PTZAction category, with PTZPreset as their Type.
            Category = JoystickButtonActionCategory.PTZAction;
            Type = JoystickButtonActionType.PTZPreset;
        }

        public int PresetIndex;
        public long EntityID;
    }

    public class GridObjectShowInFocusTile : JoystickButtonAction
    {
        public GridObjectShowInFocusTile()
        {
            // The three GridObject actions share this category and differ only in Type.
            Category = JoystickButtonActionCategory.GridObject;
            Type = JoystickButtonActionType.GridObjectShowInFocusTile;
        }

        public long EntityID;
    }

    public class GridObjectSelectAction : JoystickButtonAction
    {
        public GridObjectSelectAction()
        {
            Category = JoystickButtonActionCategory.GridObject;
            Type = JoystickButtonActionType.GridObjectSelect;
        }

        public int GridObjectIndex;
    }

    public class GridObjectSelectFormAction : JoystickButtonAction
    {
        public GridObjectSelectFormAction()
        {
            Category = JoystickButtonActionCategory.GridObject;
            Type = JoystickButtonActionType.GridObjectSelectForm;
        }

        public int FormIndex;
    }
}
