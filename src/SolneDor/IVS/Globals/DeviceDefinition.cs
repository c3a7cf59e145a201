/*
 * Holds one device's capabilities as read-only properties and converts them between three forms: a
 * DEVICE_DEFINITION, a flat grid of text cells, and generated C# source. The capabilities cover
 * streams, resolutions, audio, ports and I/O counts. CreateFrom copies a DEVICE_DEFINITION into a
 * new instance, and Equals(DEVICE_DEFINITION) checks one field by field, tracing every mismatch.
 * Through IExportObject, Data lays an instance out as rows of 53 cells under ColumnNames, with
 * scalars in the first row and each list running down its own columns. Code reads rows in that
 * layout back and emits a partial class whose allDefinitions body rebuilds each device and adds it
 * to _allDefinitions. The static constructor creates that list before calling allDefinitions, and
 * GetAll exposes it read-only.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace SolneDor.IVS.Globals
{
    [Obsolete("Not yet in use, use DEVICE_DEFINITION")]
    public partial class DeviceDefinition
        : IExportObject
    {
        #region Private Members

        /// <summary>
        /// Header for each exported column, in the order Data fills cells and codeForOneObject
        /// reads them back. Its 53 entries set the width of every row Data builds, so adding or
        /// moving a column means changing all three together. Repeated headers such as Default and
        /// Streams belong to different sections.
        /// </summary>
        private List<String> _columnNames = new List<string> { "Name",
        "Type",
        "Release",
        "Debug",
        "Icon",
        "Manufacturer",
        "SupportedVersions",
        "Def API",
        "Streams",
        "StreamingMode",
        "Default",
        "Streams",
        "MaxFpsOnMaxRes",
        "HideFPSField",
        "Transmission",
        "VBR",
        "VBR Q",
        "CBR",
        "CBR Q",
        "Cams",
        "Max FPS",
        "PTZ",
        "Supported Cams",
        "Def Host",
        "Def Port",
        "Change Port",
        "Https",
        "Def Https Port",
        "Change Https Port",
        "Def Rtsp Port",
        "Change Rtsp Port",
        "TimeDate",
        "Title",
        "Pass",
        "Def User",
        "Def Pass",
        "Res",
        "Display",
        "W",
        "H",
        "Default",
        "Unsupported",
        "Audio",
        "Codec",
        "Bitrate",
        "Default" ,
        "Inputs",
        "Outputs",
        "RS232",
        "HWMD",
        "Virt Cam",
        "Max Virt Cam Res",
        "Rotate Image"
        };

        /// <summary>
        /// Backing lists for the collection properties. The constructor creates them empty and
        /// CreateFrom fills them. The generated allDefinitions body adds to them directly, which
        /// the partial class allows.
        /// </summary>
        private List<String> _supportedVersions;
        private List<StreamingModeDefinition> _supportedStreamingModes;
        private List<EntityType> _supportedCams;
        private List<CameraResolutionDefinition2> _supportedResolutions;
        private List<AudioCodecDefinition> _supportedAudioCodecs;
        
        /// <summary>
        /// Shared by every instance. It is created by the static constructor, filled only through
        /// allDefinitions, and handed out by GetAll as a read-only wrapper.
        /// </summary>
        private static List<DeviceDefinition> _allDefinitions;

        #endregion

        #region All

        #region Definitions

        /// <summary>
        /// Partial method whose body is the source that Code emits; that body builds each device
        /// through private setters and adds it to _allDefinitions. If no body is supplied, calling
        /// it does nothing and GetAll yields no items.
        /// </summary>
        static partial void allDefinitions();

        #endregion


        #region static constructor

        static DeviceDefinition()
        {
            // The list must exist before allDefinitions runs, because the emitted body calls
            // _allDefinitions.Add. Swapping these two lines would throw during type
            // initialization.
            _allDefinitions = new List<DeviceDefinition>();
            allDefinitions();
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Starts every list empty so the collection properties, Data and Equals can count and
        /// enumerate them without null checks. Scalar properties keep their default values until
        /// set.
        /// </summary>
        public DeviceDefinition()
        {
            _supportedVersions = new List<string>();
            _supportedStreamingModes = new List<StreamingModeDefinition>();
            _supportedCams = new List<EntityType>();
            _supportedAudioCodecs = new List<AudioCodecDefinition>();
            _supportedResolutions = new List<CameraResolutionDefinition2>();
        }

        #endregion



        #region GetAll

        /// <summary>
        /// Get all definitions as list
        /// </summary>
        /// <returns>Read-only collection of definitions</returns>
        public static IEnumerable<DeviceDefinition> GetAll()
        {
            // ReadOnlyCollection wraps the shared list rather than copying it. Callers cannot add
            // or remove entries, but they do see any later additions.
            return new ReadOnlyCollection<DeviceDefinition>( _allDefinitions );
        }


        /// <summary>
        /// Iterator, so nothing runs until enumeration. Each pass converts DEFINITIONS.Devices
        /// afresh through CreateFrom, so two enumerations give distinct instances.
        /// </summary>
        public static IEnumerable<DeviceDefinition> GetAllFromDEFINITIONS()
        {
            foreach( var d in DEFINITIONS.Devices )
            {
                yield return CreateFrom( d );
            }
        } 

        #endregion



        #region CreateFrom & Equals are helper functions for CheckDeviceDefinition

        /// <summary>
        /// CreateFrom an existing DEVICE_DEFINITION
        /// </summary>
        /// <param name="def">DEVICE_DEFINITION to convert</param>
        /// <returns>Definition as DeviceDefinition</returns>
        public static DeviceDefinition CreateFrom( DEVICE_DEFINITION def )
        {
            // Builds an instance whose lists are new lists filled from def's, so adding to or
            // removing from def's lists afterwards does not change it. HideInDebug and
            // HideInRelease are not read from def and stay false.
            DeviceDefinition newDef = new DeviceDefinition();

            newDef.Type = def.Type;
            newDef.Name = def.Name;
            newDef.Manufacturer = def.Manufacturer;

            foreach( string version in def.SupportedVersions)
            {
                newDef._supportedVersions.Add( version );
            }

            // Each source streaming mode becomes a new StreamingModeDefinition, kept in the same
            // order.
            for( int a = 0; a < def.SupportedStreamingModes.Count; a++)
            {
                StreamingModeDefinition smd = new StreamingModeDefinition();

                smd.StreamingMode = def.SupportedStreamingModes[ a ].StreamingMode;
                smd.HideFPSField = def.SupportedStreamingModes[ a ].HideFPSField;
                // The default flag is derived, not copied: a mode is default when its name equals
                // def.DefaultStreamingMode under an ordinal, case-sensitive comparison. Two modes
                // with the same name would therefore both be flagged.
                smd.IsDefault = string.Equals( def.DefaultStreamingMode, smd.StreamingMode );
                smd.MaxFpsOnMaxRes = def.SupportedStreamingModes[ a ].MaxFpsOnMaxRes;
                smd.MaxNumberOfCodecStreams = def.SupportedStreamingModes[ a ].MaxNumberOfCodecStreams;

                // Copied one by one into the new mode's own list, keeping their order.
                foreach( TransmissionType tt in def.SupportedStreamingModes[ a ].SupportedTransmissionTypes )
                {
                    smd._supportedTransmissionTypes.Add( tt );
                }

                newDef._supportedStreamingModes.Add( smd );
            }

            // The device keeps the default mode name as well as the per-mode flags; Equals checks
            // that both agree.
            newDef.DefaultStreamingMode = def.DefaultStreamingMode;
            newDef.MaxTotalNumberOfStreams = def.MaxTotalNumberOfStreams;
            newDef.CanVBR = def.CanVBR;
            newDef.CanVBRQuality = def.CanVBRQuality;
            newDef.CanCBR = def.CanCBR;
            newDef.CanCBRQuality = def.CanCBRQuality;
            newDef.NoOfCams = def.NoOfCams;
            newDef.MaxFps = def.MaxFps;
            newDef.CanPTZ = def.CanPTZ;
            
            foreach( EntityType et in def.SupportedCams )
            {
                newDef._supportedCams.Add( et );
            }

            newDef.DefaultHardwareHost = def.DefaultHardwareHost;
            newDef.DefaultHardwarePort = def.DefaultHardwarePort;
            newDef.CanChangeHardwarePort = def.CanChangeHardwarePort;
            newDef.CanHttps = def.CanHttps;
            newDef.DefaultHardwareHttpsPort = def.DefaultHardwareHttpsPort;
            newDef.CanChangeHardwareHttpsPort = def.CanChangeHardwareHttpsPort;
            newDef.DefaultHardwareRtspPort = def.DefaultHardwareRtspPort;
            // The source field canChangeRtspPort feeds CanChangeHardwareRtspPort, and Equals
            // compares the same pair.
            newDef.CanChangeHardwareRtspPort = def.canChangeRtspPort;
            newDef.CanTimeDate = def.CanTimeDate;
            newDef.CanTitle = def.CanTitle;
            newDef.DefaultAPI = def.DefaultAPI;
            newDef.EnablePassword = def.EnablePassword;
            newDef.DefaultUser = def.DefaultUser;
            newDef.DefaultPassword = def.DefaultPassword;
            newDef.DefaultMediaID = def.DefaultMediaID;

            // Resolution defaults are positional. With def.DefaultResolutionIndex of 2, only the
            // third resolution gets IsDefault; an index outside the list leaves none flagged.
            for( int a = 0; a < def.Resolutions.Count; a++ )
            {
                CameraResolutionDefinition2 crd = new CameraResolutionDefinition2();

                crd.IsDefault = a == def.DefaultResolutionIndex;
                crd.CameraResolution = def.Resolutions[ a ].CameraResolution;
                // AddRange fills the new resolution's own list with the names, so it does not
                // share def's list.
                crd._unsupportedStreamingModes.AddRange( def.Resolutions[ a ].UnsupportedStreamingModes );
                
                newDef._supportedResolutions.Add( crd );
            }

            newDef.CanAudio = def.CanAudio;
            // When CanAudio is false no codecs are copied, even if def lists some; Equals likewise
            // skips codec checks in that case.
            if( newDef.CanAudio )
            {

                for( int a = 0; a < def.AudioCodecs.Count; a++ )
                {
                    AudioCodecDefinition acd = new AudioCodecDefinition();

                    acd.IsDefault = a == def.DefaultAudioCodecIndex;
                    acd.Name = def.AudioCodecs[ a ];
                    // Bitrates are paired with codecs by index, so def.AudioDefaultBitrates must
                    // have an entry for every index of def.AudioCodecs.
                    acd.DefaultBitrate = def.AudioDefaultBitrates[ a ];

                    newDef._supportedAudioCodecs.Add( acd );
                }
            }

            newDef.NoOfInputs = def.NoOfInputs;
            newDef.NoOfOutputs = def.NoOfOutputs;
            newDef.NoOfRS232s = def.NoOfRS232s;
            newDef.NoOfHWMDInputs = def.NoOfHWMDInputs;

            newDef.CanVirtualCamera = def.CanVirtualCamera;
            newDef.MaxHardwareResolutionforVirtualCam = def.MaximumHardwareResolutionforVirtualCam;

            // Only the MPEG rotation flag of def feeds CanRotateImage.
            newDef.CanRotateImage = def.CanRotateMPEGImage;

            return newDef;
        }


        /// <summary>
        /// Compares this instance with def field by field and returns true only if every check
        /// passes. It does not stop at the first difference: each mismatch is traced with the
        /// device Type as prefix and clears the result, so one call logs all differences. def must
        /// not be null. This overload takes a DEVICE_DEFINITION and does not override
        /// object.Equals.
        /// </summary>
        public bool Equals(DEVICE_DEFINITION def)
        {
            bool retVal = true;

            if( Type != def.Type )
            {
                System.Diagnostics.Trace.TraceInformation( Type + " Type does not match" );
                retVal = false;
            }

            // Names are compared after trimming surrounding white space, so "Cam " equals "Cam".
            // Both Name and def.Name must be non-null for Trim to succeed.
            if( !string.Equals( Name.Trim(), def.Name.Trim() ) )
            {
                System.Diagnostics.Trace.TraceInformation( Type + " Name does not match: [" + Name + "] != [" + def.Name + "]" );
                retVal = false;
            }

            if( !string.Equals( Manufacturer, def.Manufacturer ) )
            {
                System.Diagnostics.Trace.TraceInformation( Type + " Manufacturer does not match " );
                retVal = false;
            }

            // The count check and the containment loop below treat versions as a set. Order is
            // ignored, and each local version only has to appear somewhere in def's list.
            if( _supportedVersions.Count != def.SupportedVersions.Count )
            {
                System.Diagnostics.Trace.TraceInformation( Type + " SupportedVersions.Count does not match " );
                retVal = false;
            }

            foreach( string version in SupportedVersions)
            {
                if( !def.SupportedVersions.Contains( version ) )
                {
                    System.Diagnostics.Trace.TraceInformation( Type + " SupportedVersion " + version + " not found" );
                    retVal = false;
                }
            }

            if( _supportedStreamingModes.Count != def.SupportedStreamingModes.Count )
            {
                System.Diagnostics.Trace.TraceInformation( Type + " SupportedStreamingModes.Count does not match " );
                retVal = false;
            }

            // Every local mode must find a counterpart in def through
            // StreamingModeDefinition.Equals; the count check above reports a different number of
            // modes.
            foreach( StreamingModeDefinition smd in SupportedStreamingModes )
            {
                // A mode flagged default must carry the device's DefaultStreamingMode name. A
                // device with no flagged mode passes this check.
                if( smd.IsDefault && !string.Equals( DefaultStreamingMode, smd.StreamingMode ) )
                {
                    System.Diagnostics.Trace.TraceInformation( Type + "  smd.IsDefault and DefaultStreamingMode do not match " );
                    retVal = false;
                }

                // Set when any mode in def matches; the inner loop stops at the first match.
                bool uebereinstimmung = false;
                // def's modes are StreamingModesDefinition objects, matched through the local
                // mode's Equals.
                foreach( StreamingModesDefinition smdDef in def.SupportedStreamingModes )
                {
                    if( smd.Equals( smdDef ) )
                    {
                        uebereinstimmung = true;
                        break;
                    }
                }

                if( !uebereinstimmung )
                {
                    System.Diagnostics.Trace.TraceInformation( Type + " StreamingModesDefinition " + smd.StreamingMode + " not found" );
                    retVal = false;
                }
            }

            if( !string.Equals( DefaultStreamingMode, def.DefaultStreamingMode ) )
            {
                System.Diagnostics.Trace.TraceInformation( Type + " DefaultStreamingMode does not match " );
                retVal = false;
            }

            if( MaxTotalNumberOfStreams != def.MaxTotalNumberOfStreams )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " MaxTotalNumberOfStreams does not match " );
                retVal = false;
            }

            if( CanVBR != def.CanVBR )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanVBR does not match " );
                retVal = false;
            }

            if( CanVBRQuality != def.CanVBRQuality )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanVBRQuality does not match " );
                retVal = false;
            }

            if( CanCBR != def.CanCBR )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanCBR does not match " );
                retVal = false;
            }

            if( CanCBRQuality != def.CanCBRQuality )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanCBRQuality does not match " );
                retVal = false;
            }

            if( NoOfCams != def.NoOfCams )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " NoOfCams does not match " );
                retVal = false;
            }

            if( MaxFps != def.MaxFps )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " MaxFps does not match " );
                retVal = false;
            }

            if( CanPTZ != def.CanPTZ )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanPTZ does not match " );
                retVal = false;
            }

            if( _supportedCams.Count != def.SupportedCams.Count )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " SupportedCams.Count not match " );
                retVal = false;
            }

            // Cams follow the same rule as versions: the counts must be equal and each local entry
            // must be present in def, in any order.
            foreach( var cam in SupportedCams )
            {
                if( !def.SupportedCams.Contains( cam ) )
                {
                    System.Diagnostics.Trace.TraceInformation(Type + "  SupportedCam " + cam + " not found" );
                    retVal = false;
                }
            }

            if( !string.Equals( DefaultHardwareHost, def.DefaultHardwareHost ) )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultHardwareHost does not match " );
                retVal = false;
            }

            if( DefaultHardwarePort != def.DefaultHardwarePort )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultHardwarePort does not match " );
                retVal = false;
            }

            if( CanHttps != def.CanHttps )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanHttps does not match " );
                retVal = false;
            }

            if( DefaultHardwareHttpsPort != def.DefaultHardwareHttpsPort )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultHardwareHttpsPort does not match " );
                retVal = false;
            }

            if( CanChangeHardwareHttpsPort != def.CanChangeHardwareHttpsPort )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanChangeHardwareHttpsPort does not match " );
                retVal = false;
            }

            if( DefaultHardwareRtspPort != def.DefaultHardwareRtspPort )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultHardwareRtspPort does not match " );
                retVal = false;
            }

            if( CanChangeHardwareRtspPort != def.canChangeRtspPort )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanChangeHardwareRtspPort does not match " );
                retVal = false;
            }

            if( CanTimeDate != def.CanTimeDate )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanTimeDate does not match " );
                retVal = false;
            }

            if( !string.Equals( DefaultAPI, def.DefaultAPI ) )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultAPI does not match " );
                retVal = false;
            }

            if( CanTitle != def.CanTitle )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanTitle does not match " );
                retVal = false;
            }

            if( EnablePassword != def.EnablePassword )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " EnablePassword does not match " );
                retVal = false;
            }

            if( !string.Equals( DefaultUser, def.DefaultUser ) )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultUser does not match " );
                retVal = false;
            }

            if( !string.Equals( DefaultPassword, def.DefaultPassword ) )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultPassword does not match " );
                retVal = false;
            }

            if( DefaultMediaID != def.DefaultMediaID )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " DefaultMediaID does not match " );
                retVal = false;
            }

            if( _supportedResolutions.Count != def.Resolutions.Count )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " Resolutions.Count does not match " );
                retVal = false;
            }

            // Resolution checks run only when this instance has resolutions; with none, only the
            // count check above can report a difference.
            if( _supportedResolutions.Count > 0 )
            {
                CameraResolutionDefinition2 crdDefault = null;
                foreach( CameraResolutionDefinition2 crd in SupportedResolutions )
                {
                    // When more than one resolution is flagged, the last flagged one is kept and
                    // compared below.
                    if( crd.IsDefault )
                    {
                        crdDefault = crd;
                    }


                    bool uebereinstimmung = false;
                    // Each local resolution needs a counterpart in def through
                    // CameraResolutionDefinition2.Equals; order does not matter.
                    foreach( CameraResolutionDefinition crdDef in def.Resolutions )
                    {
                        if( crd.Equals( crdDef ) )
                        {
                            uebereinstimmung = true;
                            break;
                        }
                    }

                    if( !uebereinstimmung )
                    {
                        System.Diagnostics.Trace.TraceInformation(Type + " Resolution " + crd.CameraResolution.DisplayResolution + " not found" );
                        retVal = false;
                    }
                }

                // A device with resolutions must have a flagged default. That default must equal
                // the entry at def.DefaultResolutionIndex, which therefore has to be a valid index
                // into def.Resolutions.
                if( crdDefault == null )
                {
                    System.Diagnostics.Trace.TraceInformation(Type + " DefaultResolution not found" );
                    retVal = false;
                }
                else if( !crdDefault.Equals( def.Resolutions[ def.DefaultResolutionIndex ] ) )
                {
                    System.Diagnostics.Trace.TraceInformation(Type + " DefaultResolution does not match " );
                    retVal = false;
                }
            }

            if( CanAudio != def.CanAudio )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanAudio does not match " );
                retVal = false;
            }

            // Codec checks depend on this instance's CanAudio. If it is false the codec lists are
            // not compared at all, and the CanAudio mismatch above is the only report.
            if( CanAudio )
            {
                if( _supportedAudioCodecs.Count != def.AudioCodecs.Count )
                {
                    System.Diagnostics.Trace.TraceInformation(Type + " AudioCodecs.Count does not match " );
                    retVal = false;
                }

                // Codecs are compared by position, not by search: entry n here must match
                // def.AudioCodecs[n] and def.AudioDefaultBitrates[n].
                int count = 0;
                foreach( AudioCodecDefinition acd in SupportedAudioCodecs )
                {
                    // Stops when def has fewer codecs, so indexing into def stays in range; the
                    // count mismatch has already been traced.
                    if( count >= def.AudioCodecs.Count )
                    {
                        break;
                    }

                    if( !string.Equals( acd.Name, def.AudioCodecs[ count ] ) )
                    {
                        System.Diagnostics.Trace.TraceInformation(Type + " AudioCodecs[ " + count + " ].Name does not match ( " + acd.Name + " != " + def.AudioCodecs[ count ] + " ]" );
                        retVal = false;
                    }

                    if( acd.DefaultBitrate != def.AudioDefaultBitrates[ count ] )
                    {
                        System.Diagnostics.Trace.TraceInformation(Type + " AudioCodecs[ " + count + " ].DefaultBitrate does not match ( " + acd.DefaultBitrate + " != " + def.AudioDefaultBitrates[ count ] + " ]" );
                        retVal = false;
                    }

                    // Checks the default flag both ways. With DefaultAudioCodecIndex 1, entry 1
                    // must be flagged and entries 0 and 2 must not.
                    if( acd.IsDefault != ( def.DefaultAudioCodecIndex == count ) )
                    {
                        System.Diagnostics.Trace.TraceInformation(Type + " DefaultAudioCodec does not match " );
                        retVal = false;
                    }


                    count++;
                }
            }

            if( NoOfInputs != def.NoOfInputs )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " NoOfInputs does not match " );
                retVal = false;
            }

            if( NoOfOutputs != def.NoOfOutputs )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " NoOfOutputs does not match " );
                retVal = false;
            }

            if( NoOfRS232s != def.NoOfRS232s )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " NoOfRS232s does not match " );
                retVal = false;
            }

            if( NoOfHWMDInputs != def.NoOfHWMDInputs )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " NoOfHWMDInputs does not match " );
                retVal = false;
            }

            if( CanVirtualCamera != def.CanVirtualCamera )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanVirtualCamera does not match " );
                retVal = false;
            }

            if( MaxHardwareResolutionforVirtualCam != def.MaximumHardwareResolutionforVirtualCam )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " MaxHardwareResolutionforVirtualCam does not match " );
                retVal = false;
            }

            if( CanRotateImage != def.CanRotateMPEGImage )
            {
                System.Diagnostics.Trace.TraceInformation(Type + " CanRotateImage does not match " );
                retVal = false;
            }

            // True only if no check above cleared it.
            return retVal;
        } 

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Like every scalar here, it is set privately, by CreateFrom or by the generated
        /// allDefinitions body, and is exported in the Release and Debug columns.
        /// </summary>
        public bool HideInDebug { get; private set; }

        public bool HideInRelease { get; private set; }

        /// <summary>
        /// Also serves as the prefix of every trace message in Equals. Code writes it back as an
        /// EntityType member name, so its ToString text must be a valid member name.
        /// </summary>
        public EntityType Type { get; private set; }

        public string Name { get; private set; }

        public string Manufacturer { get; private set; }

        /// <summary>
        /// Each get returns a new read-only wrapper around the backing list; callers cannot change
        /// it but see later changes to the list.
        /// </summary>
        public IEnumerable<string> SupportedVersions
        {
            get
            {
                return new ReadOnlyCollection<string>( _supportedVersions );
            }
        }

        public IEnumerable<StreamingModeDefinition> SupportedStreamingModes
        {
            get
            {
                return new ReadOnlyCollection<StreamingModeDefinition>( _supportedStreamingModes );
            }
        }

        public string DefaultStreamingMode { get; private set; }

        public int MaxTotalNumberOfStreams { get; private set; }

        public bool CanVBR { get; private set; }
        public bool CanVBRQuality { get; private set; }

        public bool CanCBR { get; private set; }
        public bool CanCBRQuality { get; private set; }

        public int NoOfCams { get; private set; }
        public int MaxFps { get; private set; }
        public bool CanPTZ { get; private set; }

        public IEnumerable<EntityType> SupportedCams
        {
            get
            {
                return new ReadOnlyCollection<EntityType>( _supportedCams );
            }
        }

        public string DefaultHardwareHost { get; private set; }
        public int DefaultHardwarePort { get; private set; }
        public bool CanChangeHardwarePort { get; private set; }

        public bool CanHttps { get; private set; }
        public int DefaultHardwareHttpsPort { get; private set; }
        public bool CanChangeHardwareHttpsPort { get; private set; }

        public int DefaultHardwareRtspPort { get; private set; }
        public bool CanChangeHardwareRtspPort { get; private set; }

        public bool CanTimeDate { get; private set; }

        public bool CanTitle { get; private set; }

        public string DefaultAPI { get; private set; }

        public bool EnablePassword { get; private set; }

        public string DefaultUser { get; private set; }

        public string DefaultPassword { get; private set; }

        /// <summary>
        /// Exported through ToString into the Icon column and emitted back as a BlobID member name.
        /// </summary>
        public BlobID DefaultMediaID { get; private set; }

        public IEnumerable<CameraResolutionDefinition2> SupportedResolutions
        {
            get
            {
                return new ReadOnlyCollection<CameraResolutionDefinition2>( _supportedResolutions );
            }
        }

        public bool CanAudio { get; private set; }

        public IEnumerable<AudioCodecDefinition> SupportedAudioCodecs
        {
            get
            {
                return new ReadOnlyCollection<AudioCodecDefinition>( _supportedAudioCodecs );
            }
        }

        public int NoOfInputs { get; private set; }
        public int NoOfOutputs { get; private set; }
        public int NoOfRS232s { get; private set; }
        public int NoOfHWMDInputs { get; private set; }

        public bool CanVirtualCamera { get; private set; }
        public int MaxHardwareResolutionforVirtualCam { get; private set; }

        public bool CanRotateImage { get; private set; }

        #endregion

        #region Exporting

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through IExportObject;
        /// returns a read-only view of the headers.
        /// </summary>
        IEnumerable<string> IExportObject.ColumnNames
        {
            get
            {
                return new ReadOnlyCollection<string>( _columnNames );
            }
        }

        /// <summary>
        /// Lays the instance out as a grid of numberOfLines rows with one cell per column. Scalars
        /// go into row 0, each list runs down its own column from row 0, and cells nothing writes
        /// stay null. Cell positions depend on the write order below, tracked by col, and must
        /// match _columnNames and the read order in codeForOneObject.
        /// </summary>
        IEnumerable<IEnumerable<string>> IExportObject.Data
        {
            get
            {
                int numberOfColumns = _columnNames.Count;

                // The grid needs as many rows as its longest section, and at least one row for the
                // scalars.
                int numberOfLines = 1;
                int count = _supportedVersions.Count;
                if( count > numberOfLines )
                {
                    numberOfLines = count;
                }

                count = 0;
                foreach( var smd in SupportedStreamingModes )
                {
                    // A streaming mode takes one row per transmission type, or one row if it has
                    // none. Example: a mode with three types plus a mode with none need four rows.
                    count += smd._supportedTransmissionTypes.Count == 0 ? 1 : smd._supportedTransmissionTypes.Count;
                }

                if( count > numberOfLines )
                {
                    numberOfLines = count;
                }

                count = _supportedCams.Count;
                if( count > numberOfLines )
                {
                    numberOfLines = count;
                }

                count = 0;
                // Resolutions follow the same rule with their unsupported streaming modes: one row
                // for each of them, or one row when the list is empty.
                foreach( var crd in SupportedResolutions )
                {
                    if( crd._unsupportedStreamingModes.Count == 0 )
                    {
                        count++;
                    }
                    else
                    {
                        count += crd._unsupportedStreamingModes.Count;
                    }
                }

                if( count > numberOfLines )
                {
                    numberOfLines = count;
                }

                // Codecs count only when CanAudio is true, matching the section below, which
                // writes them only then.
                if( CanAudio )
                {
                    count = _supportedAudioCodecs.Count;
                    if( count > numberOfLines )
                    {
                        numberOfLines = count;
                    }
                }

                int col = 0;
                int line = 0;

                List<string[]> strArrays = new List<string[]>();
                for( int a = 0; a < numberOfLines; a++ )
                {
                    // Every array is sized to the full column count so all rows have the same
                    // width. Code relies on this when it indexes fixed columns of any row.
                    strArrays.Add( new string[ numberOfColumns ] );
                }

                // From here col advances one cell per value, and each section leaves col at the
                // first column of the next section.
                strArrays[ 0 ][ col++ ] = Name;
                strArrays[ 0 ][ col++ ] = Type.ToString();

                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( HideInRelease );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( HideInDebug );

                strArrays[ 0 ][ col++ ] = DefaultMediaID.ToString();
                strArrays[ 0 ][ col++ ] = Manufacturer;

                // The version list runs down column 6, one version per row; col then moves past
                // that column once.
                for( int b = 0; b < _supportedVersions.Count; b++ )
                {
                    strArrays[ b ][ col ] = _supportedVersions[ b ];
                }
                col++;

                strArrays[ 0 ][ col++ ] = DefaultAPI;
                strArrays[ 0 ][ col++ ] = MaxTotalNumberOfStreams.ToString();

                // col_2 remembers the first streaming mode column so each mode restarts its five
                // fields there, on its own first row.
                int col_2 = col;
                line = 0;
                foreach( var smd in SupportedStreamingModes )
                {
                    col = col_2;

                    strArrays[ line ][ col++ ] = smd.StreamingMode;
                    strArrays[ line ][ col++ ] = ExportHelper.GetBoolForExport( smd.IsDefault );
                    strArrays[ line ][ col++ ] = smd.MaxNumberOfCodecStreams.ToString();
                    strArrays[ line ][ col++ ] = smd.MaxFpsOnMaxRes.ToString();
                    strArrays[ line ][ col++ ] = ExportHelper.GetBoolForExport( smd.HideFPSField );

                    foreach( var tt in smd.SupportedTransmissionTypes )
                    {
                        // Transmission types go into the column after the five mode fields, one
                        // row each. line advances with them, so the next mode starts below the
                        // last type.
                        strArrays[ line++ ][ col ] = tt.ToString();
                    }

                    // A mode without transmission types still uses one row, so modes never share a
                    // row.
                    if( smd._supportedTransmissionTypes.Count == 0 )
                    {
                        line++;
                    }
                }

                // Steps past the transmission column to the VBR flag.
                col++;

                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanVBR );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanVBRQuality );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanCBR );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanCBRQuality );

                strArrays[ 0 ][ col++ ] = NoOfCams.ToString();
                strArrays[ 0 ][ col++ ] = MaxFps.ToString();
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanPTZ );

                // Supported cams run down their own column, one per row, like the versions.
                for( int b = 0; b < _supportedCams.Count; b++ )
                {
                    strArrays[ b ][ col ] = _supportedCams[ b ].ToString();
                }
                col++;

                strArrays[ 0 ][ col++ ] = DefaultHardwareHost;
                strArrays[ 0 ][ col++ ] = DefaultHardwarePort.ToString();
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanChangeHardwarePort );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanHttps );
                strArrays[ 0 ][ col++ ] = DefaultHardwareHttpsPort.ToString();
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanChangeHardwareHttpsPort );
                strArrays[ 0 ][ col++ ] = DefaultHardwareRtspPort.ToString();
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanChangeHardwareRtspPort );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanTimeDate );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanTitle );
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( EnablePassword );
                strArrays[ 0 ][ col++ ] = DefaultUser;
                strArrays[ 0 ][ col++ ] = DefaultPassword;

                if( _supportedResolutions.Count == 0 )
                {
                    // With no resolutions, the six resolution columns are left empty and skipped
                    // so later columns keep their positions.
                    col += 6;
                }
                else
                {
                    // Each resolution writes name, display name, width, height and default flag on
                    // its first row. Its unsupported streaming modes go below in the sixth column,
                    // using rows the same way as streaming modes.
                    col_2 = col;
                    line = 0;
                    foreach( var crd in SupportedResolutions )
                    {
                        col = col_2;

                        strArrays[ line ][ col++ ] = crd.CameraResolution.Resolution;
                        strArrays[ line ][ col++ ] = crd.CameraResolution.DisplayResolution;
                        strArrays[ line ][ col++ ] = crd.CameraResolution.Width.ToString();
                        strArrays[ line ][ col++ ] = crd.CameraResolution.Height.ToString();
                        strArrays[ line ][ col++ ] = ExportHelper.GetBoolForExport( crd.IsDefault );
                        foreach( var str in crd.UnsupportedStreamingModes )
                        {
                            strArrays[ line++ ][ col ] = str;
                        }

                        if( crd._unsupportedStreamingModes.Count == 0 )
                        {
                            line++;
                        }
                    }

                    // Moves from the unsupported-modes column to the Audio column.
                    col++;
                }

                // The CanAudio flag is written to row 0 whether or not codecs follow.
                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanAudio );

                // Codecs take one row each across the Codec, Bitrate and Default columns; without
                // audio those three columns are skipped but still counted.
                if( CanAudio )
                {
                    col_2 = col;
                    line = 0;
                    foreach( var acd in SupportedAudioCodecs )
                    {
                        col = col_2;

                        strArrays[ line ][ col++ ] = acd.Name;
                        strArrays[ line ][ col++ ] = acd.DefaultBitrate.ToString();
                        strArrays[ line ][ col++ ] = ExportHelper.GetBoolForExport( acd.IsDefault );

                        line++;
                    }
                }
                else
                {
                    col += 3;
                }

                strArrays[ 0 ][ col++ ] = NoOfInputs.ToString();
                strArrays[ 0 ][ col++ ] = NoOfOutputs.ToString();
                strArrays[ 0 ][ col++ ] = NoOfRS232s.ToString();
                strArrays[ 0 ][ col++ ] = NoOfHWMDInputs.ToString();

                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanVirtualCamera );
                strArrays[ 0 ][ col++ ] = MaxHardwareResolutionforVirtualCam.ToString();

                strArrays[ 0 ][ col++ ] = ExportHelper.GetBoolForExport( CanRotateImage );

                // Each row array is returned as one inner sequence, row 0 first.
                List<IEnumerable<string>> retVal = new List<IEnumerable<string>>();
                strArrays.ForEach( ( str ) => { retVal.Add( str ); } );

                return retVal;
            }
        }

        /// <summary>
        /// Turns rows in the Data layout back into a C# source file. The file holds a partial
        /// declaration of this class whose allDefinitions body creates each device with the same
        /// values and adds it to _allDefinitions. The rows may hold several devices, and d must
        /// contain at least one row, because the first row is read unconditionally.
        /// </summary>
        StringBuilder IExportObject.Code(IEnumerable<IEnumerable<string>> d)
        {
            string nameSpace = this.GetType().Namespace;
            string className = this.GetType().Name;

            // Copies each row into a List so later code can index cells. Every row must be as wide
            // as the highest column index read, which is 52 in the Data layout.
            List<List<string>> toCode = new List<List<string>>();
            foreach( IEnumerable<string> arr in d )
            {
                List<string> line = new List<string>();

                foreach( string str in arr )
                {
                    line.Add( str );
                }

                toCode.Add( line );
            }

            StringBuilder sb = new StringBuilder();

            // The generated file starts with fixed using directives for the namespaces its
            // statements refer to.
            sb.AppendLine( "using System;" );
            sb.AppendLine( "using System.Collections.Generic;" );
            sb.AppendLine( "using System.Linq;" );
            sb.AppendLine( "using System.Text;" );
            sb.AppendLine( "" );
            sb.AppendLine( "using SolneDor.IVS;" );
            sb.AppendLine( "using SolneDor.IVS.Globals;" );
            sb.AppendLine( "" );
            // The namespace and class name come from the runtime type, so the emitted partial
            // class joins this one. That is what lets the generated body assign private setters
            // and private lists.
            sb.AppendLine( "namespace " + nameSpace );
            sb.AppendLine( "{" );
            sb.AppendLine( "" );
            sb.AppendLine( " // This is auto generated code." );
            sb.AppendLine( " // Only change it, when you know what you are doing" );
            sb.AppendLine( "" );
            // The emitted class and partial method signature must match this declaration for the
            // body to compile as its implementation.
            sb.AppendLine( "    partial class " + className );
            sb.AppendLine( "    {" );
            sb.AppendLine( "        static partial void allDefinitions( )" );
            sb.AppendLine( "        {" );
            // Locals reused by every emitted device block; each block reassigns them before use.
            sb.AppendLine( "             " + className + " server;" );
            sb.AppendLine( "             StreamingModeDefinition smd;" );
            sb.AppendLine( "             CameraResolutionDefinition2 crd;" );
            sb.AppendLine( "             AudioCodecDefinition acd;" );
            sb.AppendLine( "" );

            // Splits rows into per-device blocks. A row with a non-empty Name cell starts a new
            // device, and the rows below it with an empty Name belong to that device. The first
            // row always opens the first block, even if its Name is empty.
            List<List<string>> lines = new List<List<string>>();
            lines.Add( toCode[ 0 ] );
            for( int a = 1; a < toCode.Count; a++ )
            {
                if( !string.IsNullOrEmpty( toCode[ a ][ 0 ] ) )
                {
                    // Emits the device collected so far before the new block starts.
                    codeForOneObject( ref sb, lines );
                    lines.Clear();
                }

                lines.Add( toCode[ a ] );
            }

            // The last block has no following Name row to trigger it, so it is emitted here.
            codeForOneObject( ref sb, lines );

            sb.AppendLine( "        }" );
            sb.AppendLine( "    }" );
            sb.AppendLine( "}" );
            sb.AppendLine();
            sb.AppendLine();

            return sb;
        }

        /// <summary>
        /// Emits the statements for one device from its block of rows. Scalars come from the first
        /// row at fixed columns. List sections are read down their columns, each ending at its
        /// first empty cell or handed to a helper. col walks the same order Data writes and ends at
        /// column 52 for Rotate Image.
        /// </summary>
        private void codeForOneObject(ref StringBuilder sb, List<List<string>> lines)
        {
            int col = 0;
            string className = this.GetType().Name;

            // Each device is wrapped in a region labelled with its Name and Type cells.
            sb.AppendLine( "              #region " + lines[ 0 ][ col ] + " / " + lines[ 0 ][ col + 1 ] );

            sb.AppendLine( "              server = new " + className + "( );" );
            sb.AppendLine( "              server.Name = \"" + lines[ 0 ][ col++ ] + "\";" );
            // The Type cell is inserted as an EntityType member name, so it must hold the text of
            // a valid member.
            sb.AppendLine( "              server.Type = EntityType." + lines[ 0 ][ col++ ] + ";" );

            // GetBoolForCode turns the exported flag text into the code form of the boolean.
            sb.AppendLine( "              server.HideInRelease = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.HideInDebug = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );

            sb.AppendLine( "              server.DefaultMediaID = BlobID." + lines[ 0 ][ col++ ] + ";" );
            // Manufacturer is trimmed before being quoted; Name is not.
            sb.AppendLine( "              server.Manufacturer = \"" + lines[ 0 ][ col++ ].Trim() + "\";" );

            // Versions are read down column 6 from the block's first row until the first empty
            // cell, so a gap in the list drops the entries after it.
            foreach( var line in lines )
            {
                if( string.IsNullOrEmpty( line[ col ] ) )
                {
                    break;
                }

                sb.AppendLine( "              server._supportedVersions.Add( \"" + line[ col ].Trim() + "\" );" );
            }

            // Moves past the version column to DefaultAPI.
            col++;

            sb.AppendLine( "              server.DefaultAPI = \"" + lines[ 0 ][ col++ ] + "\";" );
            sb.AppendLine( "              server.MaxTotalNumberOfStreams = " + lines[ 0 ][ col++ ] + ";" );

            // Rows of the mode being gathered; the first row always belongs to the first mode.
            List<List<string>> tmpLines = new List<List<string>>();
            tmpLines.Add( lines[ 0 ] );
            // Rows belong to the streaming mode section as long as their transmission cell (five
            // columns right of the mode column) or their mode cell is filled; the first row with
            // both cells empty ends the section. A row with a filled mode cell starts a new mode,
            // so the rows gathered so far are written out first.
            for( int a = 1; a < lines.Count; a++ )
            {
                if( string.IsNullOrEmpty( lines[ a ][ col + 5 ] ) && string.IsNullOrEmpty( lines[ a ][ col ] ) )
                {
                    break;
                }

                if( !string.IsNullOrEmpty( lines[ a ][ col ] ) )
                {
                    codeForOneStreamingModeDefinition( ref sb, tmpLines, col );
                    tmpLines.Clear();
                }

                tmpLines.Add( lines[ a ] );
            }

            // Emits the last mode gathered, or only the first row's mode when no further rows
            // belong to the section.
            codeForOneStreamingModeDefinition( ref sb, tmpLines, col );

            // Skips the five mode fields and the transmission column to reach VBR at column 15.
            col += 6;
            sb.AppendLine( "              server.CanVBR = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.CanVBRQuality = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.CanCBR = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.CanCBRQuality = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );

            sb.AppendLine( "              server.NoOfCams = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.MaxFps = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.CanPTZ = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            // Supported cams run down column 22 until the first empty cell; each is trimmed and
            // written as an EntityType member.
            foreach( var line in lines )
            {
                if( string.IsNullOrEmpty( line[ col ] ) )
                {
                    break;
                }

                sb.AppendLine( "              server._supportedCams.Add( EntityType." + line[ col ].Trim() + " );" );
            }

            col++;

            sb.AppendLine( "              server.DefaultHardwareHost = \"" + lines[ 0 ][ col++ ] + "\";" );
            sb.AppendLine( "              server.DefaultHardwarePort = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.CanChangeHardwarePort = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.CanHttps = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.DefaultHardwareHttpsPort = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.CanChangeHardwareHttpsPort = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );

            sb.AppendLine( "              server.DefaultHardwareRtspPort = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.CanChangeHardwareRtspPort = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );

            sb.AppendLine( "              server.CanTimeDate = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.CanTitle = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.EnablePassword = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.DefaultUser = \"" + lines[ 0 ][ col++ ] + "\";" );
            sb.AppendLine( "              server.DefaultPassword = \"" + lines[ 0 ][ col++ ] + "\";" );

            // The resolution section is emitted only when the first row's display name cell,
            // column 37, is filled; otherwise no resolutions are added.
            if( !string.IsNullOrEmpty( lines[ 0 ][ col + 1 ] ) )
            {
                tmpLines = new List<List<string>>();
                tmpLines.Add( lines[ 0 ] );
                for( int a = 1; a < lines.Count; a++ )
                {
                    // A row ends the section when both its display name and its unsupported mode
                    // cell are empty. A new resolution is detected by a filled display name cell
                    // rather than a filled name cell.
                    if( string.IsNullOrEmpty( lines[ a ][ col + 1 ] ) && string.IsNullOrEmpty( lines[ a ][ col + 5 ] ) )
                    {
                        break;
                    }

                    if( !string.IsNullOrEmpty( lines[ a ][ col + 1 ] ) )
                    {
                        codeForOneCameraResolutionDefinition( ref sb, tmpLines, col );
                        tmpLines.Clear();
                    }

                    tmpLines.Add( lines[ a ] );
                }

                codeForOneCameraResolutionDefinition( ref sb, tmpLines, col );
            }

            // Skips the six resolution columns to reach the Audio flag at column 42, whether or
            // not resolutions were emitted.
            col += 6;
            string bool_CanAudio = ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] );
            sb.AppendLine( "              server.CanAudio = " + bool_CanAudio + ";" );
            // Codecs are emitted only when the converted flag text equals "true" exactly.
            if( bool_CanAudio == "true" )
            {
                // Reads codec rows down column 43 from the first row until the first empty name,
                // taking bitrate and default flag from the next two cells.
                foreach( var line in lines )
                {
                    if( string.IsNullOrEmpty( line[ col ] ) )
                    {
                        break;
                    }

                    string tmp = line[ col ];

                    // Known codec names become AUDIO_CODECS members; any other name is emitted as
                    // a quoted string literal.
                    string AudioStr = "\"" + tmp + "\"";
                    if( string.Equals( tmp, "" ) )
                    {
                        AudioStr = " AUDIO_CODECS.None";
                    }
                    if( string.Equals( tmp, "PCM" ) )
                    {
                        AudioStr = " AUDIO_CODECS.PCM";
                    }
                    if( string.Equals( tmp, "G711" ) )
                    {
                        AudioStr = " AUDIO_CODECS.G711";
                    }
                    if( string.Equals( tmp, "G726" ) )
                    {
                        AudioStr = " AUDIO_CODECS.G726";
                    }
                    if( string.Equals( tmp, "AAC" ) )
                    {
                        AudioStr = " AUDIO_CODECS.AAC";
                    }

                    sb.AppendLine( "              acd = new AudioCodecDefinition( );" );
                    sb.AppendLine( "              acd.Name = " + AudioStr + ";" );
                    // The bitrate cell is pasted in as a numeric literal.
                    sb.AppendLine( "              acd.DefaultBitrate = " + line[ col + 1 ] + ";" );
                    sb.AppendLine( "              acd.IsDefault = " + ExportHelper.GetBoolForCode( line[ col + 2 ] ) + ";" );
                    sb.AppendLine( "              server._supportedAudioCodecs.Add( acd );" );
                }
            }

            // Skips the Codec, Bitrate and Default columns to reach Inputs at column 46.
            col += 3;
            sb.AppendLine( "              server.NoOfInputs = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.NoOfOutputs = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.NoOfRS232s = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              server.NoOfHWMDInputs = " + lines[ 0 ][ col++ ] + ";" );

            sb.AppendLine( "              server.CanVirtualCamera = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );
            sb.AppendLine( "              server.MaxHardwareResolutionforVirtualCam = " + lines[ 0 ][ col++ ] + ";" );

            sb.AppendLine( "              server.CanRotateImage = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );

            // Adds the finished device to the shared list. Devices are emitted in block order, so
            // GetAll yields them in the order of their rows.
            sb.AppendLine( "              _allDefinitions.Add( server );" );
            sb.AppendLine( "             #endregion" );
            sb.AppendLine( "" );
        }

        /// <summary>
        /// Emits one CameraResolutionDefinition2 from its rows. Name, display name, width, height
        /// and default flag come from the first row starting at startCol; unsupported streaming
        /// modes are read down the sixth column.
        /// </summary>
        private void codeForOneCameraResolutionDefinition(ref StringBuilder sb, List<List<string>> lines, int startCol)
        {
            int col = startCol;

            string Name = lines[ 0 ][ col++ ];
            string DisplayName = lines[ 0 ][ col++ ];
            string Width = lines[ 0 ][ col++ ];
            string Height = lines[ 0 ][ col++ ];

            // Missing values get placeholders so the emitted constructor call stays valid. A null
            // name becomes an empty string literal, and an empty width or height becomes -1. A
            // null display name also ends up as an empty literal, since string.Format writes null
            // arguments as empty text.
            if( Name == null )
            {
                Name = "";
            }

            if( string.IsNullOrEmpty( Width ) )
            {
                Width = "-1";
            }

            if( string.IsNullOrEmpty( Height ) )
            {
                Height = "-1";
            }

            sb.AppendLine( "              crd = new CameraResolutionDefinition2( );" );
            // Names are quoted; width and height go in unquoted as numeric literals.
            sb.AppendLine( string.Format( "              crd.CameraResolution = new CameraResolution( \"{0}\", \"{1}\", {2}, {3} );", Name, DisplayName, Width, Height ) );

            // The default flag is the fifth cell, which leaves col on the unsupported streaming
            // mode column.
            sb.AppendLine( "              crd.IsDefault = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );

            // Unsupported modes stop at the first empty cell, unlike transmission types, which
            // skip empty cells.
            foreach( var line in lines )
            {
                if( string.IsNullOrEmpty( line[ col ] ) )
                {
                    break;
                }

                sb.AppendLine( "              crd._unsupportedStreamingModes.Add( \"" + line[ col ] + "\" );" );
            }

            sb.AppendLine( "              server._supportedResolutions.Add( crd );" );
        }

        /// <summary>
        /// Writes one streaming mode. The first row holds mode, default flag, codec stream count,
        /// fps at max resolution and the hide fps flag; every row of the block with a filled
        /// transmission cell gives one transmission type.
        /// </summary>
        private void codeForOneStreamingModeDefinition(ref StringBuilder sb, List<List<string>> lines, int startCol)
        {
            int col = startCol;


            // Maps the exported MIME-like mode name to a STREAMING_MODE member. The checks are
            // exact and case-sensitive, so "video/h.264" would not match.
            string STREAMING = null;
            string tmp = lines[ 0 ][ col++ ];
            if( string.Equals( tmp, "image/jpeg" ) )
            {
                STREAMING = "STREAMING_MODE.MJPEG";
            }
            if( string.Equals( tmp, "video/mxpeg" ) )
            {
                STREAMING = "STREAMING_MODE.MXPEG";
            }
            if( string.Equals( tmp, "video/mpeg-1" ) )
            {
                STREAMING = "STREAMING_MODE.MPEG1";
            }
            if( string.Equals( tmp, "video/mpeg-2" ) )
            {
                STREAMING = "STREAMING_MODE.MPEG2";
            }
            if( string.Equals( tmp, "video/mpeg-4" ) )
            {
                STREAMING = "STREAMING_MODE.MPEG4";
            }
            if( string.Equals( tmp, "video/H.264" ) )
            {
                STREAMING = "STREAMING_MODE.H264";
            }

            // An unrecognised name is traced and emitted as a quoted string literal instead of a
            // member; a null cell gives an empty literal.
            if( string.IsNullOrEmpty( STREAMING ) )
            {
                System.Diagnostics.Trace.TraceInformation( "Unkown StreamingMod: " + tmp );
                STREAMING = "\"" + tmp + "\"";
            }

            sb.AppendLine( "              smd = new StreamingModeDefinition( );" );
            sb.AppendLine( "              smd.StreamingMode = " + STREAMING + ";" );

            // def holds the code form of the flag and decides below whether this mode becomes the
            // device default.
            string def = ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] );
            sb.AppendLine( "              smd.IsDefault = " + def + ";" );

            // Stream count and fps cells are inserted as numeric literals as they stand.
            sb.AppendLine( "              smd.MaxNumberOfCodecStreams = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              smd.MaxFpsOnMaxRes = " + lines[ 0 ][ col++ ] + ";" );
            sb.AppendLine( "              smd.HideFPSField = " + ExportHelper.GetBoolForCode( lines[ 0 ][ col++ ] ) + ";" );

            // Scans every row of the block and skips rows whose transmission cell is empty; each
            // filled cell is written as a TransmissionType member name.
            foreach( var line in lines )
            {
                if( string.IsNullOrEmpty( line[ col ] ) )
                {
                    continue;
                }

                sb.AppendLine( "              smd._supportedTransmissionTypes.Add( TransmissionType." + line[ col ] + " );" );
            }

            sb.AppendLine( "              server._supportedStreamingModes.Add( smd );" );

            // The device's DefaultStreamingMode is set from the mode flagged default. If several
            // modes are flagged, the last one emitted wins.
            if( def == "true" )
            {
                sb.AppendLine( "              server.DefaultStreamingMode = " + STREAMING + ";" );
            }
        }

        

        #endregion
    }
}
