/*
 * Describes what one streaming mode offers: its transmission types and, for each resolution, how
 * the framerate is limited. Code inside the assembly fills the internal lists and sets the
 * internal setters. Outside callers see only read-only views through IStreamingModeSetting and
 * IResolutionSetting.
 */
using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;
using SolneDor.IVS;
using System.Collections.ObjectModel;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// offers the setting of streaming mode with the possibility to change streaming mode dependent resolutions and framerates
    /// </summary>
    internal class StreamingModeSetting : IStreamingModeSetting
    {
        /// <summary>
        /// Filled from inside the assembly. TransmissionTypes wraps this same list, so items added
        /// later appear in views that were already handed out.
        /// </summary>
        internal List<TransmissionType> _transmissionTypes = new List<TransmissionType>();
        internal List<ResolutionSetting> _resolutions = new List<ResolutionSetting>();

        internal StreamingModeSetting(string streamingmode)
        {
            StreamingMode = streamingmode;
        }

        #region IStreamingModeSetting

        public string StreamingMode
        {
            get;
            internal set;
        }

        public IEnumerable<TransmissionType> TransmissionTypes
        {
            get
            {
                return new ReadOnlyCollection<TransmissionType>(_transmissionTypes);
            }
        }

        public IEnumerable<IResolutionSetting> Resolutions
        {
            get
            {
                // ConvertAll builds a new list on every call, so this view is a snapshot. Unlike
                // TransmissionTypes, resolutions added later do not show up in it.
                return new ReadOnlyCollection<IResolutionSetting>(
                            _resolutions.ConvertAll<IResolutionSetting>(
                                res => { return res; }));
            }
        }

        #endregion IStreamingModeSetting
    }

    /// <summary>
    /// source code to class ResolutionSetting, which contains the information to a streaming mode resolution, framerate restrictions and possible framerates
    /// </summary>
    internal class ResolutionSetting : IResolutionSetting
    {
        internal List<int> _framerateList = new List<int>();

        internal ResolutionSetting(System.Drawing.Size resolution)
        {
            Resolution = resolution;
            // A new resolution starts with no framerate restriction. Its minimum and maximum stay
            // 0 and its framerate list stays empty until they are set.
            FramerateRestriction = FramerateSettingType.None;
        }

        #region Object

        public override string ToString()
        {
            // Only a List restriction adds the number of framerates, for example
            // "ResolutionSetting 640x480 List, 3 framesrates". Any other restriction prints just
            // the type name, the size and the restriction.
            if (FramerateRestriction == FramerateSettingType.List)
                return string.Format("{0} {1}x{2} {3}, {4} framesrates",
                    GetType().Name,
                    Resolution.Width, Resolution.Height,
                    FramerateRestriction,
                    _framerateList.Count);
            else
                return string.Format("{0} {1}x{2} {3}",
                    GetType().Name,
                    Resolution.Width, Resolution.Height,
                    FramerateRestriction);
        }

        #endregion Object

        #region IResolutionSetting

        /// <summary>
        /// gets the resolution of the resolution setting
        /// </summary>
        public System.Drawing.Size Resolution
        {
            get;
            internal set;
        }

        public FramerateSettingType FramerateRestriction
        {
            get;
            internal set;
        }

        public int MinimumFramerates
        {
            get;
            internal set;
        }

        public int MaximumFramerates
        {
            get;
            internal set;
        }

        public IEnumerable<int> FramerateList
        {
            get
            {
                // Read-only wrapper over _framerateList. Callers cannot add to it, but they see
                // entries added later.
                return new ReadOnlyCollection<int>(_framerateList);
            }
        }

        #endregion IResolutionSetting
    }
}
