/*
 * Connects a program to a native frame-analysis library reached through the IGarneRia interface,
 * and owns every unmanaged buffer that traffic needs. setUncrypted chooses the implementation, and
 * InitMemory sets up memory resources, storage and heap to obtain the native handle. Once a handle
 * exists, SetDefaultID or AddView establishes a view, newOVRule and pushOVRule install a rule, and
 * processFrameRGB converts interleaved RGB bytes into Y, U and V planes and feeds them together
 * with elapsed time. getNextEvent and GetTargets read results back, and the numbered-parameter
 * methods marshal single values by a per-id type table. The handle, DefaultGuid and the
 * allPointers list are shared across these calls, and dispose frees the buffers and clears the
 * handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

namespace GarneRia
{
    /// <summary>
    /// One instance holds one native handle; most methods pass ovTheHandle straight through, so
    /// they depend on InitMemory having succeeded first.
    /// </summary>
    public class OVWrapper
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by setUncrypted. InitMemory and most query methods dereference it without a null
        /// check, so it must be chosen before anything else runs.
        /// </summary>
        public IGarneRia OVLib;
        protected const string STORAGE_FILE_NAME = "flashfile.dat";
        /// <summary>
        /// Stays true until the first frame passes through transformFrame, which then allocates the
        /// plane buffers and the timestamp slot exactly once.
        /// </summary>
        private bool FirstFrame2P = true;
        /// <summary>
        /// Read only when InitMemory gets -1 for both width and height; images[0] then supplies the
        /// frame size.
        /// </summary>
        public Image[] images = null;
        private string ChannelName = "";
        /// <summary>
        /// Zero until Initialize returns a handle and again after dispose; isInitialized tests
        /// exactly this.
        /// </summary>
        public IntPtr ovTheHandle;
        /// <summary>
        /// Current view id used by rules. SetDefaultID replaces it with a fresh GUID, while
        /// CheckDefaultID and GetDefaultID replace it with the id read back from the library.
        /// </summary>
        public OV_GUID DefaultGuid = new OV_GUID();
        public OV_GUID DefaultGuidDummy = new OV_GUID();
        /// <summary>
        /// Filled once by AddView or TryAddView when the view list is empty, and by SetDefaultID
        /// while it has no value or starts with a zero byte.
        /// </summary>
        public OV_GUID FirstDefaultGuid = new OV_GUID();
        public System.Collections.Generic.List<OV_View> myViews = new System.Collections.Generic.List<OV_View>();
        /// <summary>
        /// Copy of the rule id newOVRule produced last; checkRules enables and reads back that
        /// rule.
        /// </summary>
        public OV_GUID LastRuleGuid = new OV_GUID();
        /// <summary>
        /// Block whose size GetHeapSize reports, handed to SetHeap and freed in dispose.
        /// </summary>
        public IntPtr pHeapBase = IntPtr.Zero;

        /// <summary>
        /// One entry per memory resource the library lists. Each pMemBase is allocated in
        /// InitMemory except that entry 1 is redirected to the storage base.
        /// </summary>
        public OV_MemoryResources[] memResources = null;
        /// <summary>
        /// Single 16-byte buffer that every SetDefaultID call reuses for the id it passes to
        /// SetDefaultViewID.
        /// </summary>
        public IntPtr pviewid;
        public OV_SystemConfig config;
        /// <summary>
        /// Plane buffers sized from the first frame and reused for each later one, so later frames
        /// must not hold more pixels than the first.
        /// </summary>
        private IntPtr ptrY;
        private IntPtr ptrU;
        private IntPtr ptrV;
        /// <summary>
        /// Eight-byte unmanaged slot holding the current frame time in DateTime.ToBinary form,
        /// passed to SetInputs by address.
        /// </summary>
        private unsafe long* mtime;

        /// <summary>
        /// tick marks the end of the previous processFrameRGB call, or construction before the
        /// first call; tack is the gap handed on to ProcessFrames.
        /// </summary>
        private DateTime tick = DateTime.Now;
        private TimeSpan tack = new TimeSpan(0);

        /// <summary>
        /// Unmanaged buffers that the allocating method does not free; dispose frees every nonzero
        /// entry and then clears the list.
        /// </summary>
        private List<IntPtr> allPointers = new System.Collections.Generic.List<IntPtr>();
        /// <summary>
        /// Parameter ids grouped by the native type their value is marshalled as: float and int
        /// take 4 bytes, char and uchar take 1 byte. setNumberedParameter and getNumberedParameter
        /// search the lists in the order float, char, int, uchar, so an id in none of them is
        /// rejected.
        /// </summary>
        public System.Collections.Generic.List<UInt32> floatParameter = new System.Collections.Generic.List<UInt32>()
        {
             4, 
             7, 
             8, 
             9, 
             10, 
             14, 
             19, 
             23, 
             24, 
             27, 
             28, 
             29, 
             31, 
             33, 
             55, 
             63, 
             67, 
             78, 
             79, 
             80, 
             81, 
             82, 
             83, 
             84, 
             87, 
             88, 
             89, 
             90, 
             93, 
             104, 
             118, 
             133, 
             141, 
             142, 
             143, 
             144, 
             145, 
             146, 
             147, 
             149, 
             150, 
             151, 
             152, 
             153, 
             154,
             156, 
             178, 
             179, 
             180, 
             182, 
             184, 
             185, 
             187, 
             190, 
             194
         };
        public System.Collections.Generic.List<UInt32> charParameter = new System.Collections.Generic.List<UInt32>()
        {
             11, 
             13, 
             16, 
             17, 
             20, 
             21, 
             35, 
             46, 
             60, 
             61, 
             62, 
             72, 
             73, 
             74, 
             75, 
             76, 
             86, 
             92, 
             95, 
             96, 
             97, 
             98, 
             103, 
             130, 
             135, 
             140, 
             155, 
             186, 
             191, 
             192
         };
        public System.Collections.Generic.List<UInt32> intParameter = new System.Collections.Generic.List<UInt32>()
        {
             1, 
             2, 
             3, 
             5, 
             6, 
             18, 
             64, 
             66, 
             68, 
             91, 
             157, 
             158, 
             168, 
             183
         };
        /// <summary>
        /// Marshalled exactly like charParameter, as one byte per value.
        /// </summary>
        public System.Collections.Generic.List<UInt32> ucharParameter = new System.Collections.Generic.List<UInt32>()
        {
             159, 
             160, 
             173
         };
        /// <summary>
        /// Reused by every getNextEvent call; allocated on first use and freed in dispose.
        /// </summary>
        IntPtr pEvocBuffer = IntPtr.Zero;

        /// <summary>
        /// Only checks whether a handle is held; the library is not queried.
        /// </summary>
        public bool isInitialized()
        {
            if (this.ovTheHandle == IntPtr.Zero)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The library status is logged, and true is returned regardless of that status.
        /// </summary>
        public bool TransformImage(string imageVersion)
        {
            int ret = OVLib.TransformImage(imageVersion);
            _log.Debug(ChannelName + " ImageTransform: " + ret.ToString());
            return true;
        }
        /// <summary>
        /// Runs a fixed sequence: system config, memory resource list, one allocation per resource,
        /// storage opened over resource 1, Initialize, then GetHeapSize and SetHeap, and last the
        /// access and streaming flags. Returns false only when Initialize yields a zero handle;
        /// every other status is merely logged. licKey is passed by reference to its first byte
        /// with its length, so it must not be empty.
        /// </summary>
        public unsafe bool InitMemory(int width, int height, byte[] licKey)
        {
            // Both values at -1 select the size of images[0]; any other pair is used as given.
            if (width == -1 && height == -1)
            {
                 this.SetDefaultSystemConfig(out config);
            }
            else
            {
                this.SetDefaultSystemConfig(out config, width, height);
            }
            OVR_StorageConfig pStorageConfig;
            int ret=0;
            // The count sizes the array. GetMemoryResourceList receives element 0 by reference,
            // and its return value is the count used by both loops below and passed to Initialize.
            ret = OVLib.GetMemoryResourceCount();
            _log.Debug("Number of memory resources returned " + ret.ToString());
            this.memResources = new OV_MemoryResources[ret];
            ret = OVLib.GetMemoryResourceList(config, out this.memResources[0]);
            _log.Debug("Resource size " + this.memResources[0].size.ToString());
            for (int i = 0; i < ret; i++)
            {
                _log.Debug("Resource " + memResources[i].memType.ToString() +"Size "+ memResources[i].size.ToString());
            }
            for (int i = 0; i < ret; i++)
            {
                // Each resource gets a block of exactly its reported size; these blocks live until
                // dispose.
                IntPtr p = Marshal.AllocHGlobal((int)this.memResources[i].size);
                this.memResources[i].pMemBase = p;
            }
            // Storage is sized from resource 1, so the resource list must hold at least two
            // entries.
            pStorageConfig = new OVR_StorageConfig();
            pStorageConfig.storageSize = this.memResources[1].size;
            // The name is copied as ASCII into the fixed buffer of a freshly created struct, so
            // the bytes after the name stay zero.
            byte[] yvalues = System.Text.Encoding.ASCII.GetBytes(STORAGE_FILE_NAME);
            Marshal.Copy(yvalues, 0, (IntPtr)( &pStorageConfig.flashfile.FixedElementField), yvalues.Length);
            
            int storageResult = OVLib.StorageOpen(ref pStorageConfig);
            // From here on, resource 1 points at the storage base returned by StorageOpen instead
            // of the block allocated in the loop above.
            this.memResources[1].pMemBase =  (IntPtr)pStorageConfig.pStorageBase;
            // Initialize receives the config, the resource array through its first element, the
            // resource count, and the key bytes by reference with their length.
            this.ovTheHandle = this.OVLib.Initialize(config, out this.memResources[0], ret, ref licKey[0], licKey.Length, -1);
            if (this.ovTheHandle != IntPtr.Zero)
            {
                byte* pinbuf = (byte*)(IntPtr)this.memResources[1].pMemBase;
                // GetHeapSize takes both the new handle and the storage buffer, so it can only run
                // after Initialize and StorageOpen.
                int heapsize = this.OVLib.GetHeapSize(this.ovTheHandle, pinbuf, (int)this.memResources[1].size, ref licKey[0], licKey.Length);
                _log.Debug("OV_GetHeapSize returned " + heapsize.ToString());
                this.pHeapBase = Marshal.AllocHGlobal(heapsize);
                byte* heapPointer = (byte*)(IntPtr)this.pHeapBase;
                // The storage buffer is handed over again together with the new heap; the status
                // is logged only.
                ret = this.OVLib.SetHeap(this.ovTheHandle, heapPointer, heapsize, pinbuf, (int)this.memResources[1].size);
                _log.Debug("OV_SetHeap returned " + ((OV_STATUS)ret).ToString());
            }
            else
            {
                _log.Fatal("Ov Handle is Nullpointer");
                return false;
            }
            // Each setter's status is appended to one logged message. The calls turn on view and
            // rule storage access, forensics streaming and the connected state, and turn off
            // default view generation.
            string states = string.Empty;
            states +="\nSetViewAccess: "+ OVLib.SetStorageAccess(this.ovTheHandle, OV_STORAGE_TYPE.STORAGE_VIEW, 1).ToString()+" - ";
            states +="\nSetRuleAccess: " + OVLib.SetStorageAccess(this.ovTheHandle, OV_STORAGE_TYPE.STORAGE_RULE, 1).ToString() + " - ";
            states += "\nSetForensics: " + OVLib.SetForensicsStreaming(this.ovTheHandle, 1) + " - ";
            states += "\n:GenerateDefaultView " + OVLib.SetGenerateDefaultView(this.ovTheHandle, 0) + " - ";
            states+="\nConneted State: "+OVLib.SetConnected(this.ovTheHandle, 1) + " - ";
            states+= "IsConnected: "+OVLib.IsConnected(this.ovTheHandle)+"  - ";
            _log.Debug(states);
            // Alert streaming is switched off; its status appears only in the log.
            _log.Debug(this.OVLib.SetAlertStreaming(this.ovTheHandle, 0).ToString());
            _log.Info(this.GetOVLibraryVersion());
            return true;
        }

        /// <summary>
        /// Returns a newline-separated report of the library's flag queries and the view state;
        /// every query uses the current handle.
        /// </summary>
        public string getStates()
        {
            String ret = "\n" ;
            ret+="IsForensicsStreamingEnabled: "+OVLib.IsForensicsStreamingEnabled(this.ovTheHandle)+"\n";
            ret += "IsSensorActivated: " + OVLib.IsSensorActivated(this.ovTheHandle) + "\n";
            ret += "IsMetadataOutputAllowed: " + OVLib.IsMetadataOutputAllowed(this.ovTheHandle) + "\n";
            ret += "IsMultiViewAllowed: " + OVLib.IsMultiViewAllowed(this.ovTheHandle) + "\n";
            ret += "IsFrameStabilizationEnabled: " + OVLib.IsFrameStabilizationEnabled(this.ovTheHandle) + "\n";
            ret += "IsConnected: " + OVLib.IsConnected(this.ovTheHandle) + "\n";
            ret += "IsAlertStreamingEnabled: " + OVLib.IsAlertStreamingEnabled(this.ovTheHandle) + "\n";
            ret += "IsSensorCalibrated: " + OVLib.IsSensorCalibrated(this.ovTheHandle) + "\n";
            ret += "IsPeopleOnlyTrackerAllowed: " + OVLib.IsPeopleOnlyTrackerAllowed(this.ovTheHandle) + "\n";
            ret += "IsCountingSensor: " + OVLib.IsCountingSensor(this.ovTheHandle) + "\n";
            ret += "ViewState" + OVLib.GetViewState(this.ovTheHandle) + "\n";
            return ret;

        }

        /// <summary>
        /// The license type is written into a 32-byte buffer and read back as a 32-character ANSI
        /// string, so the returned text always has that length. The allowed rule types are then
        /// only logged. An exception there is swallowed, so the license text is still returned and
        /// the buffer still freed.
        /// </summary>
        public string GetOVLicense()
        {
            IntPtr pLicense = Marshal.AllocHGlobal(32);
            _log.Debug("GetLicense:" + this.OVLib.GetLicenseType(this.ovTheHandle, pLicense, 32));
            String lic = Marshal.PtrToStringAnsi(pLicense, 32);
            _log.Info("License: "+lic);

            try
            {
                String ret = string.Empty;
                OV_RULES_ALLOWED allAllowedRuledTypes;
                ret += "Rules Allowed: " + OVLib.GetAllAllowedRuleTypes(ovTheHandle, out allAllowedRuledTypes)+"\n";
                ret += "Rules Allowed AOI enters: "+allAllowedRuledTypes.aoiActionsAllowed.enters.ToString()+"\n";
                ret += "Rules Allowed AOI dwelltime Threshold: " + allAllowedRuledTypes.aoiActionsAllowed.dwelltime_Threshold.ToString() + "\n";
                ret += "Rules Allowed AOI occupancy Data: " + allAllowedRuledTypes.aoiActionsAllowed.occupancy_Data.ToString()+ "\n" ;
                ret += "Rules Allowed TRIPWIRE: " + allAllowedRuledTypes.tripwireAllowed+ "\n";
                ret += "Rules Allowed Double TRIPWIRE: " + allAllowedRuledTypes.multiLineTripwireAllowed+ "\n";
                ret += "Rules Allowed DwellTime: " + allAllowedRuledTypes.dwelltimeDataAllowed+ "\n";
                ret += "Rules Allowed Fullview: " + allAllowedRuledTypes.fullViewAllowed+ "\n";
                ret += "Rules Allowed MultiSegMultiLine: " + allAllowedRuledTypes.multiSegTripwireAllowed + "\n";
                ret += "Rules Allowed Scene Change: " + allAllowedRuledTypes.sceneChangeAllowed.anySceneChange + "\n";
                ret += "Rules Allowed AOI loiters: " + allAllowedRuledTypes.aoiActionsAllowed.loiters + "\n";
                ret += "Rules Allowed Occupancy: " + allAllowedRuledTypes.occupancyThresholdAllowed;
                _log.Debug(ret);
			 }
			 catch
			 {
			 }
			 Marshal.FreeHGlobal(pLicense);
           return lic;
        }

        /// <summary>
        /// Reads four bytes from the pointer the library returns and joins them with dots in stored
        /// order. Any exception makes the result the text "failed".
        /// </summary>
        public string GetOVLibraryVersion()
        {
            string  ret = string.Empty;
            try
            {
                IntPtr pVer = this.OVLib.GetLibraryVersion();
                byte[] ver = new byte[4];
                Marshal.Copy(pVer, ver, 0, 4);
                ret = ver[0].ToString() + "." + ver[1].ToString() + "." + ver[2].ToString() + "." + ver[3].ToString();
            }
            catch { return "failed"; }
            return ret;
        }

        public int GetOVMemoryResourceCount()
        {
            int strStatus=0;
            strStatus = OVLib.GetMemoryResourceCount();
            return strStatus;
        }

        /// <summary>
        /// Decides which IGarneRia implementation backs all later calls, and replaces any earlier
        /// choice.
        /// </summary>
        public void setUncrypted(bool uncrypted)
        {
            if (uncrypted)
            {
                OVLib = new UnEncryptedOvDllWrapper();
            }
            else
            {
                OVLib = new DecryptedOvDllWrapper();
            }
        }

        /// <summary>
        /// Moves the views-supported slider to position 1, and does nothing while no library is
        /// chosen.
        /// </summary>
        public void activateAutoAquire(bool activate)
        {
            if(this.OVLib != null)
            {
                OV_STATUS ret = this.OVLib.SetSliderPosition(this.ovTheHandle, OV_SLIDER_TYPE.OV_SLIDER_VIEWS_SUPPORTED, OV_SLIDER_POSITION.OV_SLIDER_POSITION_1);
               _log.Info("Slider for AutoAcuire: "+ret.ToString()); 
            }
        }

        /// <summary>
        /// Moves the same slider to position 2, with the same null guard.
        /// </summary>
        public void activateForceView(bool activate)
        {
            if(this.OVLib != null)
            {
                OV_STATUS ret = this.OVLib.SetSliderPosition(this.ovTheHandle, OV_SLIDER_TYPE.OV_SLIDER_VIEWS_SUPPORTED, OV_SLIDER_POSITION.OV_SLIDER_POSITION_2);
               _log.Info("Slider for ForceView: "+ret.ToString()); 
            }
        }

        /// <summary>
        /// Returns the views-supported slider to its minimum position, which replaces whichever of
        /// the two positions above was set.
        /// </summary>
        public void deActivateForceOrAuto(bool activate)
        {
            if (this.OVLib != null)
            {
                OV_STATUS ret = this.OVLib.SetSliderPosition(this.ovTheHandle, OV_SLIDER_TYPE.OV_SLIDER_VIEWS_SUPPORTED, OV_SLIDER_POSITION.OV_SLIDER_POSITION_MINIMUM);
                _log.Info("Slider Reste Auto and/or Force: " + ret.ToString());
            }
        }

        /// <summary>
        /// One-byte variant. The value goes into a fresh unmanaged byte whose address is passed to
        /// SetNumberedParameter. The buffer is added to allPointers rather than freed, so it stays
        /// valid until dispose, and exceptions are logged, not thrown.
        /// </summary>
        public void setNumberedParameterInternal(UInt32 parameter, byte value)
        {
            try
            {
                if (this.OVLib == null)
                    return;
                IntPtr pValue = Marshal.AllocHGlobal(1);
                OV_STATUS ret;
                
                byte[] val=new byte[1];
                val[0] = value;
                Marshal.Copy(val, 0, pValue, 1);
                ret = this.OVLib.SetNumberedParameter(this.ovTheHandle, parameter, pValue);
                _log.Info("Set parameter " + parameter.ToString() + " to "+value.ToString()+" Status:" + ret.ToString());
                allPointers.Add(pValue);
            }
            catch(Exception ex)
            {
                _log.Error("SetNumberedParameter: " + ex.Message);
            }
        }

        /// <summary>
        /// Four-byte int variant of the same pattern; its buffer also stays allocated until
        /// dispose.
        /// </summary>
        public void setNumberedParameterInternal(UInt32 parameter, int value)
        {
            try
            {
                if (this.OVLib == null)
                    return;
                IntPtr pValue = Marshal.AllocHGlobal(4);
                OV_STATUS ret;

                int[] val = new int[1];
                val[0] = value;
                Marshal.Copy(val, 0, pValue, 1);
                ret = this.OVLib.SetNumberedParameter(this.ovTheHandle, parameter, pValue);
                _log.Info("Set parameter " + parameter.ToString() + " to " + value.ToString() + " Status:" + ret.ToString());
                allPointers.Add(pValue);
            }
            catch (Exception ex)
            {
                _log.Error("SetNumberedParameter: " + ex.Message);
            }
        }

        /// <summary>
        /// Routes a value by the list its id appears in, and the cast selects the matching
        /// overload. For char, int and uchar ids the fraction is truncated, so 3.7 is sent as 3.
        /// </summary>
        public void setNumberedParameter(UInt32 parameter, float value)
        {
            
            if(floatParameter.Contains(parameter))
            {
                setNumberedParameterInternal(parameter, (float)value);
            }
            else if (charParameter.Contains(parameter))
            {
                setNumberedParameterInternal(parameter, (byte)value);
            }
            else if (intParameter.Contains(parameter))
            {
                setNumberedParameterInternal(parameter, (int)value);
            }
            else if (ucharParameter.Contains(parameter))
            {
                setNumberedParameterInternal(parameter, (byte)value);
            }
            else
            {
                _log.Warn("Parameter " + parameter.ToString() + " is unknown.");
            }
        }

        /// <summary>
        /// Four-byte float variant; its buffer is kept in allPointers like the others.
        /// </summary>
        public void setNumberedParameterInternal(UInt32 parameter, float value)
        {
            try
            {
                if (this.OVLib == null)
                    return;
                IntPtr pValue = Marshal.AllocHGlobal(4);
                OV_STATUS ret;
                
                float[] val = new float[1];
                val[0] = value;
                Marshal.Copy(val, 0, pValue, 1);
                ret = this.OVLib.SetNumberedParameter(this.ovTheHandle, parameter, pValue);
                _log.Info("Set parameter " + parameter.ToString() + " to " + value.ToString() + " Status:" + ret.ToString());
                allPointers.Add(pValue);
            }
            catch (Exception ex)
            {
                _log.Error("SetNumberedParameter: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads 4 bytes into a temporary buffer that is freed before returning. Returns -1 when no
        /// library is chosen or a call throws. The status from GetNumberedParameter is not
        /// consulted, so the bytes are returned as found.
        /// </summary>
        public float getNumberedParameterInternalAsFloat(UInt32 paramter)
        {
            float ret = -1.0f;
            float[] result = new float[1];
            try
            {
                if (this.OVLib == null)
                    return ret;
                IntPtr pResult = Marshal.AllocHGlobal(4);
                OV_STATUS stat = this.OVLib.GetNumberedParameter(this.ovTheHandle,paramter,pResult);
                Marshal.Copy(pResult, result, 0, 1);
                Marshal.FreeHGlobal(pResult);
                return result[0];
            }
            catch
            {
                return ret;
            }
        }

        /// <summary>
        /// Int counterpart of the float reader, returning -1 on a missing library or an exception.
        /// </summary>
        public int getNumberedParameterInternalAsInt(UInt32 paramter)
        {
            int ret = -1;
            int[] result = new int[1];
            try
            {
                if (this.OVLib == null)
                    return ret;
                IntPtr pResult = Marshal.AllocHGlobal(4);
                OV_STATUS stat = this.OVLib.GetNumberedParameter(this.ovTheHandle,paramter,pResult);
                Marshal.Copy(pResult, result, 0, 1);
                Marshal.FreeHGlobal(pResult);
                return result[0];
            }
            catch
            {
                return ret;
            }
        }

        /// <summary>
        /// Reads one byte and returns 0 when no library is chosen or a call throws.
        /// </summary>
        public byte getNumberedParameterInternalAsChar(UInt32 paramter)
        {
            byte ret = 0;
            byte[] result = new byte[1];
            try
            {
                if (this.OVLib == null)
                    return ret;
                IntPtr pResult = Marshal.AllocHGlobal(1);
                OV_STATUS stat = this.OVLib.GetNumberedParameter(this.ovTheHandle,paramter,pResult);
                Marshal.Copy(pResult, result, 0, 1);
                Marshal.FreeHGlobal(pResult);
                return result[0];
            }
            catch
            {
                return ret;
            }
        }

        /// <summary>
        /// Performs the same one-byte read as the char variant.
        /// </summary>
        public byte getNumberedParameterInternalAsUChar(UInt32 paramter)
        {
            byte ret = 0;
            byte[] result = new byte[1];
            try
            {
                if (this.OVLib == null)
                    return ret;
                IntPtr pResult = Marshal.AllocHGlobal(1);
                OV_STATUS stat = this.OVLib.GetNumberedParameter(this.ovTheHandle,paramter,pResult);
                Marshal.Copy(pResult, result, 0, 1);
                Marshal.FreeHGlobal(pResult);
                return result[0];
            }
            catch
            {
                return ret;
            }
        }

        /// <summary>
        /// Widens every native type to float so one return type serves all ids. An unknown id
        /// yields -1, which cannot be told apart from a stored -1 of a float or int parameter.
        /// </summary>
        public float getNumberedParameter(uint paramter)
        {
            if (floatParameter.Contains(paramter))
            {
                return getNumberedParameterInternalAsFloat(paramter);
            }
            else if (charParameter.Contains(paramter))
            {
                return getNumberedParameterInternalAsChar(paramter);
            }
            else if (intParameter.Contains(paramter))
            {
                return getNumberedParameterInternalAsInt(paramter);
            }
            else if (ucharParameter.Contains(paramter))
            {
                return getNumberedParameterInternalAsUChar(paramter);
            }
            else
            {
                return -1.0f;
            }
        }

        /// <summary>
        /// Asks the library to restore its default parameters, and does nothing while no library is
        /// chosen.
        /// </summary>
        public void resetParameters()
        {
            if (this.OVLib == null)
                return;
            OV_STATUS ret = this.OVLib.SetDefaultParameter(this.ovTheHandle);
            _log.Info("Reset all parameters: " + ret.ToString()); 
        }

        /// <summary>
        /// Asks the library to persist the current parameters; the status is logged only.
        /// </summary>
        public void saveParameters()
        {
            if (this.OVLib == null)
                return;
            OV_STATUS ret = this.OVLib.SaveParameters(this.ovTheHandle);
            _log.Info("Save all parameters: " + ret.ToString()); 
        }

        /// <summary>
        /// Takes the frame size from the first preset image, so images must be set and non-empty.
        /// </summary>
        private void SetDefaultSystemConfig(out OV_SystemConfig config)
        {
            this.SetDefaultSystemConfig(out config, this.images[0].Width, this.images[0].Height);
        }

        /// <summary>
        /// Fixed limits apart from the frame size. Buffer sizes assume 3 bytes per pixel and a pool
        /// of 10 frames: for 640x480 the frame length is 640*480*3 = 921600 and the pool is
        /// 9216000. Both products are computed as int before the cast to uint.
        /// </summary>
        private void SetDefaultSystemConfig(out OV_SystemConfig config, int width, int height)
        {
            OV_SystemConfig cfg = new OV_SystemConfig();
            cfg.frameWidth = (uint)width;
            cfg.frameHeight = (uint)height;
            cfg.allowSensorTimeSync = (uint)1;
            cfg.maxViews = 5;
            cfg.maxRulesPerView = 5;
            cfg.maxProcessingFramerate = (uint)15;
            cfg.maxProcessTimeInMs = (uint)450;
            cfg.numberOfTargets = (uint)80;
            cfg.numberOfStationaryTargets = (uint)20;
            cfg.snapshotSettingForEvDescTree = OV_EVENT_SNAPSHOT_SETTING.NO_SNAPSHOT;
            cfg.videoBufferPoolSize = (uint)(10 * width * height * 3);
            cfg.videoBufferMaxFrameLength = (uint)(width * height * 3);
            cfg.videoBufferDesiredFrameRate = (uint)10;
            cfg.numberOfViewSamples = 6;
            cfg.extraRuleAllocation = 0;
            cfg.format = OV_INPUT_FORMAT.FRAME_FORMAT_YUV_420;
            
            config = cfg;
        }

        public int GetEventCount()
        {
            int strState = OVLib.GetEventOccurrenceCount(this.ovTheHandle);
            return strState;
        }

        /// <summary>
        /// On the first call this creates myViews[0] with a new GUID, the name Test, and a copy of
        /// that id in FirstDefaultGuid. Each call then registers myViews[0] with the library and
        /// returns the status as text, so later calls register the same view again.
        /// </summary>
        public string AddView()
        {
            _log.Debug("AddView");
            string ret = string.Empty;

            if (this.myViews.Count == 0)
            {
                this.myViews.Add(new OV_View());
                this.myViews[0].viewId = CreateGuid4Ov();
                this.FirstDefaultGuid.value = (byte[])this.myViews[0].viewId.value.Clone();
                this.myViews[0].viewName = "Test";
            }

            OV_View view = this.myViews[0];
             ret += "AddView: " + OVLib.AddView(this.ovTheHandle, out view) + "\n";
             return ret;
        }
        //THis returns a true OV_STATUS which can prove if its a success..
        public OV_STATUS TryAddView()
        {
            _log.Debug("Try to Add View");
            if (this.myViews.Count == 0)
            {
                this.myViews.Add(new OV_View());
                this.myViews[0].viewId = CreateGuid4Ov();
                this.FirstDefaultGuid.value = (byte[])this.myViews[0].viewId.value.Clone();
                this.myViews[0].viewName = "Test";
            }

            OV_View view = this.myViews[0];
            return OVLib.AddView(this.ovTheHandle, out view);
        }

        /// <summary>
        /// Returns true only when the library reports a positive number of requested frames.
        /// </summary>
        public bool FrameRequested()
        {
            int frameRequested = OVLib.VideoBufferFrameRequested(this.ovTheHandle);
            if (frameRequested > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns column 3 (Y) of the per-pixel table built by RGBArray2All; getU and getV do the
        /// same for columns 4 and 5.
        /// </summary>
        public byte[] getY(byte[,] all)
        {
            int length = all.GetLength(0);
            byte[] ret = new byte[length];
            for (int i = 0; i < length; i++)
            {
                ret[i] = all[i, 3];
            }
            return ret;
        }
        public byte[] getU(byte[,] all)
        {
            int length = all.GetLength(0);
            byte[] ret = new byte[length];
            for (int i = 0; i < length; i++)
            {
                ret[i] = all[i, 4];
            }
            return ret;
        }
        public byte[] getV(byte[,] all)
        {
            int length = all.GetLength(0);
            byte[] ret = new byte[length];
            for (int i = 0; i < length; i++)
            {
                ret[i] = all[i, 5];
            }
            return ret;
        }

        /// <summary>
        /// Locks the bitmap as 24-bit RGB, whose bytes are stored in blue, green, red order, and
        /// copies width*height*3 bytes starting at the first scan line. A failed copy is swallowed
        /// and leaves the array zero-filled, and the bits are unlocked in both cases.
        /// </summary>
        public byte[] ImageToArray(Bitmap image)
        {
            byte[] Ybuffer = new byte[image.Width * image.Height * 3];

            //OBTAIN THE POINTERS TO THE IMAGE DATA
            BitmapData bd = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr Iptr = bd.Scan0;
            try
            {
                Marshal.Copy(Iptr, Ybuffer, 0, image.Width * image.Height * 3);
            }
            catch
            {
            }

            image.UnlockBits(bd);
            return Ybuffer;
        }

        /// <summary>
        /// Copies the image into a new Bitmap because LockBits exists only on Bitmap; the copy is
        /// disposed once its bytes are read.
        /// </summary>
        public byte[,] RGB2YUV(Image im)
        {
            Bitmap yuvImage = new Bitmap(im);
            byte[,] yuv = this.RGBArray2All(this.ImageToArray(yuvImage));
            yuvImage.Dispose();
            return yuv;
        }

        /// <summary>
        /// works for RGB
        /// </summary>
        public byte[,] RGBArray2All(byte[] rgb)
        {
            // One row per pixel. Columns 0 to 2 are the input bytes, which are blue, green and red
            // when they come from ImageToArray. Column 3 is Y, column 4 is U from blue minus Y,
            // and column 5 is V from red minus Y. Example: blue 0, green 0, red 255 gives Y =
            // 0.299*255 = 76.245, stored as 76, and V = 0.877*(255-76) = 156.98, stored as 156.
            byte[,] result = new byte[rgb.Length / 3, 6];
            for (int i = 0; i < rgb.Length / 3; i++)
            {
                result[i, 0] = rgb[i * 3];
                result[i, 1] = rgb[i * 3 + 1];
                result[i, 2] = rgb[i * 3 + 2];
                result[i, 3] = (byte)((0.299 * result[i, 2] + 0.587 * result[i, 1] + 0.114 * result[i, 0]));
                result[i, 4] = (byte)((0.493 * (result[i, 0] - result[i, 3])));
                result[i, 5] = (byte)((0.877 * (result[i, 2] - result[i, 3])));
            }
            return result;
        }

        /// <summary>
        /// Splits one interleaved frame into three full-size planes of one byte per pixel and
        /// copies them into the shared unmanaged buffers, then stamps mtime with the current time.
        /// The returned frame points into those shared buffers, so its contents change with the
        /// next call.
        /// </summary>
        unsafe private OV_VideoFrame transformFrame(byte[] frame, int w, int h)
        {
            OV_VideoFrame vf = new OV_VideoFrame();
            byte[,] yuv = this.RGBArray2All(frame);
            byte[] ybuffer = this.getY(yuv);
            byte[] uBuffer = this.getU(yuv);
            byte[] vBuffer = this.getV(yuv);
            // One byte per pixel, for example 307200 for a 640x480 frame; only the first frame's
            // size is used for the allocation.
            int size = Marshal.SizeOf(ybuffer[0]) * ybuffer.Length;
            if (FirstFrame2P)
            {
                FirstFrame2P = false;
                ptrY = Marshal.AllocHGlobal(size);
                ptrU = Marshal.AllocHGlobal(size);
                ptrV = Marshal.AllocHGlobal(size);
                mtime=(long*)Marshal.AllocHGlobal(8);
            }
            Marshal.Copy(ybuffer, 0, ptrY, ybuffer.Length);
            Marshal.Copy(uBuffer, 0, ptrU, uBuffer.Length);
            Marshal.Copy(vBuffer, 0, ptrV, vBuffer.Length);
            vf.pYBuff = (byte*)ptrY.ToPointer();
            vf.pCrBuff = (byte*)ptrU.ToPointer();
            vf.pCbBuff = (byte*)ptrV.ToPointer();
            *mtime = DateTime.Now.ToBinary();
            return vf;
        }

        public unsafe void processFrameRGB(byte[] frame, int w, int h)
        {
            int retVal=0;
            
            OV_VideoBufferFrame outputFrame = new OV_VideoBufferFrame();
            OV_VideoFrame vf=transformFrame(frame,w,h);
            outputFrame.pVideoBufferFrame = null;
            outputFrame.length = 0;
            if (FrameRequested())
            {
                // The frame and timestamp reach SetInputs only when the library has asked for a
                // frame; otherwise the converted planes are dropped. A nonzero status is logged as
                // an error.
                retVal = OVLib.SetInputs(this.ovTheHandle, out vf, out outputFrame, mtime, false);
                if (retVal != 0)
                    _log.Error("SetInputs:" + ((OV_STATUS)retVal).ToString());
            }
            // ProcessFrames runs on every call, whether or not a frame was requested, with the
            // milliseconds since the previous call. Calls 66.7 ms apart pass 66, because the cast
            // to uint truncates.
            tack = DateTime.Now - tick;
            processFrames((uint)(tack.TotalMilliseconds));
            tick = DateTime.Now;
            
        }

        /// <summary>
        /// Exceptions from ProcessFrames are logged and swallowed, so processFrameRGB continues and
        /// still updates tick.
        /// </summary>
        private void processFrames(uint diffl)
        {
            try
            {
                int retVal = -1;
                retVal = OVLib.ProcessFrames(this.ovTheHandle, diffl);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
            }
        }

        public OV_VIEW_STATE GetViewState()
        {
            return OVLib.GetViewState(ovTheHandle);
        }
        
        /// <summary>
        /// Asks for at most one occurrence into the reused buffer and unmarshals it. The struct is
        /// read from the buffer whatever GetEventOccurrences returns.
        /// </summary>
        public OV_EventOccurrence getNextEvent()
        {
            OV_EventOccurrence pEvt = new OV_EventOccurrence();
            
            if (pEvocBuffer == IntPtr.Zero)
                pEvocBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(pEvt));
            OVLib.GetEventOccurrences(ovTheHandle, pEvocBuffer, 1);

            pEvt = (OV_EventOccurrence)Marshal.PtrToStructure(pEvocBuffer, typeof(OV_EventOccurrence));

            return pEvt;
        }

        public int GetTargetCount()
        {
            int ret = OVLib.GetTargetCount(this.ovTheHandle);
            return ret;
        }

        /// <summary>
        /// Returns null when the count is zero or negative. Otherwise each GetAllTargetData call
        /// fills one slot in turn, and ResetTargetsReturnedCount runs only after at least one
        /// target was read.
        /// </summary>
        public OV_Target[] GetTargets()
        {
            OV_Target[] ret = null;

            int count = this.GetTargetCount();

            if (count > 0)
            {
                ret = new OV_Target[count];
                for (int i = 0; i < count; i++)
                {
                    ret[i] = new OV_Target();
                    OVLib.GetAllTargetData(this.ovTheHandle, ref ret[i], 1);
                }
                OVLib.ResetTargetsReturnedCount(this.ovTheHandle);
            }
            return ret;
        }

        /// <summary>
        /// Always yields 16 bytes in Guid.ToByteArray order, taken from a new random Guid or from
        /// LUID when garantGuid replaces it.
        /// </summary>
        public OV_GUID CreateGuid4Ov()
        {
            OV_GUID guid = new OV_GUID();
            guid.value = new byte[16];
            Guid myGuid =Guid.NewGuid();
            myGuid = garantGuid(myGuid);

            byte[]tmpGuid = myGuid.ToByteArray();
            tmpGuid.CopyTo(guid.value, 0);
            return guid;
        }

        /// <summary>
        /// replaces the guid when its first and sixth bytes are both zero
        /// </summary>
        private Guid garantGuid(Guid guid)
        {
            if(guid.ToByteArray()[0]==0 && guid.ToByteArray()[5]==0)
            {
                return LUID();
            }
            return guid;
        }

        /// <summary>
        /// The seed is the millisecond part of the current time (0 to 999), so two calls in the
        /// same millisecond produce the same Guid.
        /// </summary>
        private Guid LUID()
        {
            Random rnd = new Random((DateTime.Now.Millisecond));
            byte[] b = new byte[8]; 
            rnd.NextBytes(b);
            return new Guid(rnd.Next(), (Int16)rnd.Next(), (Int16)rnd.Next(), b);
        }
        
        /// <summary>
        /// A 16-byte value is formatted as a standard Guid string. A null value logs the calling
        /// class and method from stack frame 1. Both that case and any exception, such as a value
        /// whose length is not 16, return an empty string.
        /// </summary>
        public string Guid2String(OV_GUID guid)
        {
            try
            {
                if (null != guid.value)
                {
                    Guid g = new Guid((byte[])guid.value.Clone());
                    return g.ToString();
                }
                else
                {
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();

                    String methodThatInkovedYou = stackTrace.GetFrame(1).GetMethod().Name;
                    String classThatInkovedYou = stackTrace.GetFrame(1).GetMethod().ReflectedType.Name;
                    _log.Debug("Empty GUID: " + classThatInkovedYou + ": " + methodThatInkovedYou + " Guid Object is null");
                }
            }
            catch (Exception ex) { _log.Error(ex.Message); }
            return string.Empty;
        }

        /// <summary>
        /// Needs at least 16 bytes in guid.value. Each call allocates a new buffer that is kept in
        /// allPointers, so repeated calls accumulate memory until dispose.
        /// </summary>
        public IntPtr Guid2IntPtr(OV_GUID guid)
        {
            IntPtr ret = Marshal.AllocHGlobal(16);
            allPointers.Add(ret);
            Marshal.Copy(guid.value, 0, ret, 16);
            return ret;
        }

        
        /// <summary>
        /// Each call makes a new view id, copies it into the shared pviewid buffer and passes it to
        /// SetDefaultViewID, so rules built afterwards use this DefaultGuid. A second fresh id goes
        /// into DefaultGuidDummy.
        /// </summary>
        public string SetDefaultID()
        {
            string ret = string.Empty;
            DefaultGuid = CreateGuid4Ov();

            // No value, or a leading zero byte, marks the first default id as never set, so it is
            // filled only once.
            if (FirstDefaultGuid.value == null || FirstDefaultGuid.value[0] == 0)
            {
                FirstDefaultGuid = new OV_GUID();
                FirstDefaultGuid.value = (byte[])DefaultGuid.value.Clone();
            }
            DefaultGuidDummy = CreateGuid4Ov();
            // The view-id buffer is allocated and listed for dispose once, then reused on every
            // later call.
            if (pviewid == IntPtr.Zero)
            {
                pviewid = Marshal.AllocHGlobal(16);
                allPointers.Add(pviewid);
            }
            Marshal.Copy(DefaultGuid.value, 0, this.pviewid, 16);
            ret = "Set ViewID " + OVLib.SetDefaultViewID(ovTheHandle, pviewid) + "\n";
            _log.Debug("SetDefaultID: " + Guid2String(DefaultGuid));
            return ret;
        }

        /// <summary>
        /// Replaces DefaultGuid with the id the library reports. The result is true only when byte
        /// 0 or byte 1 is nonzero, so an id starting with two zero bytes counts as missing even if
        /// its later bytes are set.
        /// </summary>
        public bool CheckDefaultID()
        {
            bool ret = false;
            string strReturn = string.Empty;
            byte[] viewid = new byte[16];
            strReturn += OVLib.GetViewID(ovTheHandle, viewid)+"\n";
            DefaultGuid = new OV_GUID();
            DefaultGuid.value = (byte[])viewid.Clone();
            if (DefaultGuid.value[0] + DefaultGuid.value[1] > 0) 
            {
                ret = true;
            }
            _log.Debug("check DefaultID: " + Guid2String(DefaultGuid));
            return ret;
        }

        /// <summary>
        /// Replaces DefaultGuid with the library's view id without testing it, and returns the view
        /// state and GetViewID status as text.
        /// </summary>
        public string GetDefaultID()
        {
            string ret = string.Empty;
            ret += OVLib.GetViewState(ovTheHandle) + "\n";
            byte[] viewid = new byte[16];
            ret += OVLib.GetViewID(ovTheHandle, viewid) + "\n";
            DefaultGuid = new OV_GUID();
            DefaultGuid.value = (byte[])viewid.Clone();
            
            _log.Debug("Get DefaultID: " + Guid2String(DefaultGuid));
            return ret;
        }

        /// <summary>
        /// Overwrites the rule's view id with the current DefaultGuid and marshals the rule into a
        /// buffer that stays allocated until dispose. The AddRule status is logged only.
        /// </summary>
        public void pushOVRule(OV_Rule myRule)
        {
            myRule.viewId = this.DefaultGuid;
            IntPtr pRule=new IntPtr();
            pRule = Marshal.AllocHGlobal(Marshal.SizeOf(myRule));
            allPointers.Add(pRule);
            Marshal.StructureToPtr(myRule, pRule, false);

            byte[] tempByte = new byte[Marshal.SizeOf(myRule)];
            Marshal.Copy(pRule, tempByte, 0, tempByte.Length);

            int ret = OVLib.AddRule(ovTheHandle, pRule);
            _log.Info("AddRule: "+((OV_STATUS)ret).ToString()); 
                
        }

        /// <summary>
        /// GetRule fills a buffer sized for one OV_Rule, which is then unmarshalled. Both that
        /// buffer and the id buffer from Guid2IntPtr stay allocated until dispose.
        /// </summary>
        public OV_Rule PopOVRule(OV_GUID ruleID)
        {
            IntPtr pRule = new IntPtr();
            OV_Rule myRule = new OV_Rule();
            pRule = Marshal.AllocHGlobal(Marshal.SizeOf(myRule));
            allPointers.Add(pRule);
            _log.Debug(OVLib.GetRule(ovTheHandle, Guid2IntPtr(ruleID), pRule).ToString());
            myRule = (OV_Rule)Marshal.PtrToStructure(pRule, typeof(OV_Rule));

            return myRule;
        }

        /// <summary>
        /// Skipped when DefaultGuid has no value, because Guid2IntPtr cannot copy from a null
        /// array.
        /// </summary>
        public void DeleteAllRulesFromDefaultView()
        {
            if (DefaultGuid.value != null)
                _log.Debug("Delete all Rules for View " + Guid2String(DefaultGuid) + " : " + OVLib.DeleteAllRulesForView(ovTheHandle, Guid2IntPtr(DefaultGuid)));
        }

        public void DeleteAllRulesFromSensor()
        {
            _log.Debug("Delete All Rules from Sensor: " + OVLib.DeleteAllRulesFromSensor(ovTheHandle));
        }
        
        /// <summary>
        /// Builds a tripwire rule without installing it: any-direction crossing of the line from
        /// (0.5, 0.2) to (0.2, 0.9), enabled, named TripwireRule in view Test. The rule gets a new
        /// rule id, copied into LastRuleGuid, and the current DefaultGuid as its view id.
        /// pushOVRule installs it.
        /// </summary>
        public OV_Rule newOVRule()
        {
            OV_Rule myRule = new OV_Rule();
            //Tripwire
            OV_PointF myStart;
            OV_PointF myEnd;
            OV_EventDescription ff = new OV_EventDescription() ;

            // This 472-byte placeholder is replaced at the end by the serialized tripwire
            // description from ed.ToRawByte.
            ff.description = new byte[472];
            OV_EventDescritionUnionModificationClass ed = new OV_EventDescritionUnionModificationClass();
            ed.tripwireEventDescription = new OV_TripwireEventDescription();
            ff.type = OV_EVENT_TYPE.TRIPWIRE_EVENT;
            ff.targetClassification = 7;
            ed.tripwireEventDescription.direction = OV_LINE_CROSS_DIRECTION.ANY_DIRECTION;
            myStart.x = 0.5f;
            myStart.y = 0.2f;
            myEnd.x = 0.2f;
            myEnd.y = 0.9f;
            ed.tripwireEventDescription.startPoint = myStart;
            ed.tripwireEventDescription.endPoint = myEnd;
            // All eight response slots are filled, while numResponseFields stays 0.
            ff.responseFieldArray = new OV_CustomResponseField[8];
            ff.numResponseFields = 0;
            for (int i = 0; i < 8; i++)
            {
                ref OV_CustomResponseField responseField=ref ff.responseFieldArray[i];
                responseField = new OV_CustomResponseField(1);
            }
            // 24 schedule windows are allocated, but numberOfScheduleTimeRanges is 1, so only
            // window 0 is set, covering Monday 00:00 to Sunday 23:59.
            myRule.schedule = new OV_Schedules();
            myRule.schedule.numberOfScheduleTimeRanges = 1;
            myRule.schedule.scheduleTimeRanges = new OV_ScheduleWindow[24];
            for (int i = 0; i < 24; i++)
            {
                myRule.schedule.scheduleTimeRanges[i] = new OV_ScheduleWindow();
            }

         
            myRule.schedule.scheduleTimeRanges[0].startTime.dayOfWeek = OV_DAY_OF_WEEK.MONDAY;
            myRule.schedule.scheduleTimeRanges[0].startTime.hour = 0;
            myRule.schedule.scheduleTimeRanges[0].startTime.min = 0;
            myRule.schedule.scheduleTimeRanges[0].endTime.dayOfWeek = OV_DAY_OF_WEEK.SUNDAY;
            myRule.schedule.scheduleTimeRanges[0].endTime.hour = 23;
            myRule.schedule.scheduleTimeRanges[0].endTime.min = 59;
            ff.description = ed.ToRawByte();

            myRule.ruleDescription = ff;
            myRule.eventText = "Alert: Vehicle or person crossed the tripwire!";
            myRule.viewName = "Test";
            myRule.ruleName = "TripwireRule";
            myRule.isEnabled = 1;
            myRule.useShapeDirectionFilter = 0;
            myRule.viewId = this.DefaultGuid;
            myRule.ruleId = CreateGuid4Ov();
            // LastRuleGuid gets its own array, so it holds a copy of the rule id rather than
            // sharing the rule's array.
            this.LastRuleGuid.value = new byte[16];
            myRule.ruleId.value.CopyTo(this.LastRuleGuid.value, 0);
            try
            {
                _log.Debug("FirstGUID: " + Guid2String(FirstDefaultGuid));
                _log.Debug("DefaultGUID: " + Guid2String(DefaultGuid));
                _log.Debug("ViewGUID: " + Guid2String(myRule.viewId));
                _log.Debug("RuleGUID: " + Guid2String(myRule.ruleId));
                _log.Debug("LastRuleGUID: " + Guid2String(LastRuleGuid));
                _log.Debug("LastRuleGUID: " + Guid2String(LastRuleGuid));
            }
            catch { }
            return myRule;
        }

        /// <summary>
        /// Enables the last built rule, logs the rule count and allowed types, then refreshes
        /// DefaultGuid through GetDefaultID before any view query uses it. It reads back one rule
        /// of the view, logs marshalled struct sizes and the day/night state, and fetches the last
        /// rule by id.
        /// </summary>
        public void checkRules()
        {
            string strtmp = string.Empty;
            strtmp += "EnableRule: " + OVLib.EnableRule(ovTheHandle, Guid2IntPtr(LastRuleGuid), 1) + "\n";
            strtmp += "RuleCount: " + OVLib.GetRuleCount(ovTheHandle) + "\n";
            OV_RULES_ALLOWED allAllowedRuledTypes;
            strtmp += "Rules Allowed: " + OVLib.GetAllAllowedRuleTypes(ovTheHandle, out allAllowedRuledTypes) + "\n";
            strtmp += "Rules Allowed AOI: "+allAllowedRuledTypes.aoiActionsAllowed.enters.ToString() + "\n";
            strtmp += "Rules Allowed TRIPWIRE: "+allAllowedRuledTypes.tripwireAllowed;
            _log.Debug(strtmp);
            this.GetDefaultID();
            _log.Debug("FirstGUID: "+Guid2String(FirstDefaultGuid));
            _log.Debug("DefaultGUID: "+Guid2String(DefaultGuid));
            _log.Debug("LastRuleGUID: "+ Guid2String(LastRuleGuid));
            // The blank rule exists so that Marshal.SizeOf can size the buffer for
            // GetRulesForView; its arrays are filled to the lengths the struct layout expects.
            OV_Rule[] testRule = new OV_Rule[1];
            testRule[0] = new OV_Rule();
            testRule[0].ruleName=string.Empty;
            testRule[0].viewName = string.Empty;
            testRule[0].eventText = string.Empty;
            testRule[0].ruleId.value = new byte[16];
            testRule[0].viewId.value = new byte[16];
            testRule[0].ruleDescription.responseFieldArray = new OV_CustomResponseField[8];
            testRule[0].ruleDescription.numResponseFields=0;
            for (int i = 0; i < 8; i++)
            {
                ref OV_CustomResponseField responseField=ref testRule[0].ruleDescription.responseFieldArray[i];
                responseField = new OV_CustomResponseField(1);
            }
            testRule[0].schedule = new OV_Schedules();
            testRule[0].schedule.numberOfScheduleTimeRanges = 1;
            testRule[0].schedule.scheduleTimeRanges = new OV_ScheduleWindow[24];
            for (int i = 0; i < 24; i++)
            {
                testRule[0].schedule.scheduleTimeRanges[i] = new OV_ScheduleWindow();
            }
            _log.Debug("GetNumberOfRulesinView: "+OVLib.GetNumberOfRulesInView(ovTheHandle, Guid2IntPtr(DefaultGuid)));
            // This buffer receives at most one rule and stays allocated until dispose.
            IntPtr pnmsg= System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(testRule[0])); 
            allPointers.Add(pnmsg);
            _log.Debug("GetRulesforView:" + OVLib.GetRulesForView(ovTheHandle, Guid2IntPtr(DefaultGuid), pnmsg, 1)+"\n");
            byte[] pnmsgbyte = new byte[System.Runtime.InteropServices.Marshal.SizeOf(testRule[0])];
            System.Runtime.InteropServices.Marshal.Copy(pnmsg, pnmsgbyte, 0, pnmsgbyte.Length);
            OV_GUID ruIDTest=new OV_GUID();
            ruIDTest.value = new byte[16];
            // The first 16 bytes of the returned rule are read as its GUID and logged.
            System.Runtime.InteropServices.Marshal.Copy(pnmsg, ruIDTest.value, 0, 16);


            _log.Debug("GUID of RULE: " + Guid2String(ruIDTest));
            byte[] test2Bytes = new byte[4];
            // Four bytes at offset 1312 of the marshalled rule are read as a little-endian Int32
            // through BitConverter.
            Array.Copy(pnmsgbyte, 1312, test2Bytes, 0, 4);
            Int32 rulenumber=  BitConverter.ToInt32(test2Bytes,0);

            // Logs the marshalled size of each interop struct, which can be checked against the
            // native layout.
            _log.Debug(getSize(new OV_Time()));
            _log.Debug(getSize(new OV_Schedules()));
            _log.Debug(getSize(new OV_PointF()));
            _log.Debug(getSize(new OV_PolygonF()));
            _log.Debug(getSize(new OV_RectangleF()));
            _log.Debug(getSize(new OV_EventDescription()));
            _log.Debug(getSize(new OV_Rule()));
            _log.Debug(getSize(new OV_TripwireEventDescription()));
            _log.Debug(getSize(new OV_EventOccurrence()));
            _log.Debug(getSize(new OV_GUID()));
            _log.Debug(getSize(new OV_MinMaxFilter()));
            _log.Debug(getSize(new OV_View()));
            _log.Debug(getSize(new OV_ScheduleWindow()));
            _log.Debug(getSize(new OV_MaximumSizeChangeFilter()));
            _log.Debug(getSize(new OV_CustomResponseField()));

            _log.Debug(getSize(new OV_AOIEventDescription()));
            _log.Debug(getSize(new OV_Aoi_Action_Type()));
            


            _log.Debug("Enum: " + 4);
            OV_DAY_NIGHT_STATE day;
            _log.Debug("GetDayNight: " + OVLib.GetDayNightState(ovTheHandle, out day));
            _log.Debug("Day Night: " + day.ToString());
            // Calls PopOVRule, which allocates two more buffers kept until dispose.
            OV_Rule test = PopOVRule(LastRuleGuid);
        }

        /// <summary>
        /// Marshal.SizeOf on the boxed value gives the unmanaged size of its type.
        /// </summary>
        private string getSize(object structure)
        {
            return "Size of "+structure.ToString() +" is "+Marshal.SizeOf(structure) +" bytes.\n"; 
        }

        /// <summary>
        /// The library is released first and the handle cleared, so isInitialized reports false
        /// afterwards. Unmanaged blocks are freed next, and then everything in allPointers.
        /// </summary>
        public unsafe void dispose()
        {
            _log.Debug("Dispose: " + OVLib.DisposeOV(ovTheHandle));
            ovTheHandle = System.IntPtr.Zero;
            if (pEvocBuffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.pEvocBuffer);
            }
            // Any exception in this block skips the remaining frees in it silently. Freeing
            // IntPtr.Zero, as for frame buffers never allocated, does nothing.
            try
            {
                Marshal.FreeHGlobal(this.pHeapBase);
                // Four memory resources are assumed here. Resource 1 holds the storage base that
                // StorageOpen returned, which this object did not allocate.
                for (int i = 0; i < 4; i++)
                {
                    if (memResources != null && i != 1)
                    {
                        Marshal.FreeHGlobal(memResources[i].pMemBase);
                    }
                }
                Marshal.FreeHGlobal((IntPtr)this.mtime);
                Marshal.FreeHGlobal(ptrY);
                Marshal.FreeHGlobal(ptrU);
                Marshal.FreeHGlobal(ptrV);
            }
            catch
            {
            }
            // Every buffer collected by the parameter, GUID and rule methods is freed here, and
            // the list is then cleared.
            if (allPointers != null)
            {
                _log.Info("Release " + allPointers.Count.ToString() + " pointers.");
                foreach (var pointer in allPointers)
                {
                    if (pointer != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(pointer);
                    }
                }
                allPointers.Clear();
            } 
        }
    }
}
