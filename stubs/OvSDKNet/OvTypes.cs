// Stand-in for OvSDKNet, the .NET interop types of the native video-analytics SDK, which can't be
// had here. It holds only the OV_* structs and enums that 003 (OVWrapper and its two library
// wrappers) and 009 (Rule_OV.cs, tvtracking_support.cs) use, in the namespace they name. The SDK's
// native layouts are not known: these layouts are marshallable and serve the stand-in library in
// stubs/ImageSupport, which has no analytics engine.
using System;
using System.Runtime.InteropServices;

namespace GarneRia
{
    public enum OV_STATUS
    {
        OV_STATUS_OK = 0,
        OV_STATUS_FAIL = 1
    }

    public enum OV_STORAGE_TYPE
    {
        STORAGE_VIEW = 0,
        STORAGE_RULE = 1
    }

    public enum OV_SLIDER_TYPE
    {
        OV_SLIDER_VIEWS_SUPPORTED = 0
    }

    public enum OV_SLIDER_POSITION
    {
        OV_SLIDER_POSITION_MINIMUM = 0,
        OV_SLIDER_POSITION_1 = 1,
        OV_SLIDER_POSITION_2 = 2
    }

    public enum OV_VIEW_STATE
    {
        OV_INVALID_VIEW = 0
    }

    public enum OV_DAY_NIGHT_STATE
    {
    }

    public enum OV_PARAMETER_KEY
    {
    }

    public enum OV_INPUT_FORMAT
    {
        FRAME_FORMAT_YUV_420 = 0
    }

    public enum OV_EVENT_SNAPSHOT_SETTING
    {
        NO_SNAPSHOT = 0
    }

    /// <summary>
    /// Rule kinds. The values follow the type codes the 009 tracking-data codec writes for each
    /// kind; 2, which the codec leaves out, is the tripwire.
    /// </summary>
    public enum OV_EVENT_TYPE
    {
        OV_SensitiveAreaEvent = 0,
        OV_SceneDescriptionEvent = 1,
        TRIPWIRE_EVENT = 2,
        OV_CountEvent = 3,
        OV_SceneChangeAlertEvent = 4,
        OV_GenericActionEvent = 5,
        OV_FlowDetectionEvent = 6,
        OV_SceneEvent = 7
    }

    /// <summary>
    /// Same values as 009's TARGET_CLASSIFICATION.
    /// </summary>
    public enum OV_TARGET_CLASSIFICATION
    {
        TARGET_CLASSIFICATION_HUMAN = 1,
        TARGET_CLASSIFICATION_VEHICLE = 2,
        TARGET_CLASSIFICATION_UNKNOWN = 4,
        TARGET_CLASSIFICATION_ANYTHING = 7
    }

    public enum OV_LINE_CROSS_DIRECTION
    {
        ANY_DIRECTION = 0
    }

    public enum OV_DAY_OF_WEEK
    {
        SUNDAY = 0,
        MONDAY = 1,
        TUESDAY = 2,
        WEDNESDAY = 3,
        THURSDAY = 4,
        FRIDAY = 5,
        SATURDAY = 6
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_SystemConfig
    {
        public uint frameWidth;
        public uint frameHeight;
        public uint allowSensorTimeSync;
        public uint maxViews;
        public uint maxRulesPerView;
        public uint maxProcessingFramerate;
        public uint maxProcessTimeInMs;
        public uint numberOfTargets;
        public uint numberOfStationaryTargets;
        public OV_EVENT_SNAPSHOT_SETTING snapshotSettingForEvDescTree;
        public uint videoBufferPoolSize;
        public uint videoBufferMaxFrameLength;
        public uint videoBufferDesiredFrameRate;
        public uint numberOfViewSamples;
        public uint extraRuleAllocation;
        public OV_INPUT_FORMAT format;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_MemoryResources
    {
        public uint size;
        public IntPtr pMemBase;
        public uint memType;
    }

    /// <summary>
    /// A 260-byte file-name buffer; callers write it from the address of FixedElementField, the
    /// way a C# fixed buffer is laid out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 260)]
    public struct OVR_FileName
    {
        public byte FixedElementField;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OVR_StorageConfig
    {
        public OVR_FileName flashfile;
        public IntPtr pStorageBase;
        public uint storageSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct OV_VideoFrame
    {
        public byte* pYBuff;
        public byte* pCbBuff;
        public byte* pCrBuff;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct OV_VideoBufferFrame
    {
        public byte* pVideoBufferFrame;
        public uint length;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_GUID
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] value;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_PointF
    {
        public float x;
        public float y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_RectangleF
    {
        public float x;
        public float y;
        public float width;
        public float height;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_PolygonF
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_Target
    {
        public OV_RectangleF boundingBox;
        public OV_TARGET_CLASSIFICATION classificationType;
        public uint targetId;
        public uint equalId;
        public OV_PointF centroid;
        public OV_PointF footPrint;
    }

    /// <summary>
    /// A target with the colour index it is drawn in (0 tracked, 1 alert).
    /// </summary>
    public struct OV_TargetWithColor
    {
        public OV_Target target;
        public int colorIndex;

        public OV_TargetWithColor(OV_Target target, int colorIndex)
        {
            this.target = target;
            this.colorIndex = colorIndex;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_Time
    {
        public OV_DAY_OF_WEEK dayOfWeek;
        public int hour;
        public int min;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_ScheduleWindow
    {
        public OV_Time startTime;
        public OV_Time endTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_Schedules
    {
        public int numberOfScheduleTimeRanges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public OV_ScheduleWindow[] scheduleTimeRanges;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_CustomResponseField
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] key;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] value;

        /// <summary>
        /// Allocates the fixed buffers; the argument only gives the struct a constructor.
        /// </summary>
        public OV_CustomResponseField(int unused)
        {
            key = new byte[32];
            value = new byte[32];
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_EventDescription
    {
        public OV_EVENT_TYPE type;
        public int targetClassification;
        /// <summary>The rule's description union, EventDescriptionSize bytes.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 472)]
        public byte[] description;
        public int numResponseFields;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public OV_CustomResponseField[] responseFieldArray;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_TripwireEventDescription
    {
        public OV_LINE_CROSS_DIRECTION direction;
        public OV_PointF startPoint;
        public OV_PointF endPoint;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_AOIEventDescription
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_Aoi_Action_Type
    {
    }

    /// <summary>
    /// Edits the description union of a rule through its typed members; ToRawByte gives the union
    /// bytes for OV_EventDescription.description.
    /// </summary>
    public class OV_EventDescritionUnionModificationClass
    {
        public const int EventDescriptionSize = 472;

        public OV_TripwireEventDescription tripwireEventDescription;

        public byte[] ToRawByte()
        {
            byte[] raw = new byte[EventDescriptionSize];
            IntPtr p = Marshal.AllocHGlobal(EventDescriptionSize);
            try
            {
                Marshal.Copy(raw, 0, p, EventDescriptionSize);
                Marshal.StructureToPtr(tripwireEventDescription, p, false);
                Marshal.Copy(p, raw, 0, EventDescriptionSize);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
            return raw;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public class OV_Rule
    {
        public OV_GUID ruleId;
        public OV_GUID viewId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ruleName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string viewName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string eventText;
        public int isEnabled;
        public int useShapeDirectionFilter;
        public OV_EventDescription ruleDescription;
        public OV_Schedules schedule;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class OV_View
    {
        public OV_GUID viewId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string viewName;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_AOI_ACTIONS_ALLOWED
    {
        public int enters;
        public int loiters;
        public int dwelltime_Threshold;
        public int occupancy_Data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_SCENE_CHANGE_ALLOWED
    {
        public int anySceneChange;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_RULES_ALLOWED
    {
        public OV_AOI_ACTIONS_ALLOWED aoiActionsAllowed;
        public OV_SCENE_CHANGE_ALLOWED sceneChangeAllowed;
        public int tripwireAllowed;
        public int multiLineTripwireAllowed;
        public int multiSegTripwireAllowed;
        public int dwelltimeDataAllowed;
        public int fullViewAllowed;
        public int occupancyThresholdAllowed;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_FILTERS_ALLOWED
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_ForensicsData
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_EventOccurrence
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_MinMaxFilter
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct OV_MaximumSizeChangeFilter
    {
    }
}
