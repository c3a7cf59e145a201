using System;
using System.Runtime.InteropServices;

namespace GarneRia
{
    /// <summary>
    /// This class is a wrapper for all of the SDK methods when the library is kept unencrypted.
    /// </summary>
    public class UnEncryptedOvDllWrapper : IGarneRia
    {
        /// <summary>
        /// Each import binds by export name when it is first called. A missing DLL or export shows
        /// up as an exception at that call, not when this class is created.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern IntPtr OV_GetLibraryVersion();
        //This function for get Memory Resource Count
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetMemoryResourceCount();
        //This function for Initialization of memory resources and heap
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern IntPtr OV_Initialize(OV_SystemConfig config, out OV_MemoryResources pMemRes, int numResources, ref byte pKey, int keyLen, int segId);
        //This function for getting the memory resource list
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetMemoryResourceList(OV_SystemConfig config, out OV_MemoryResources pMemRes);
        //This function for getting size of heap (in bytes) for re-Initialization
        [DllImport("ObjectVideoOnBoard.dll")]
        public static unsafe extern int OV_GetHeapSize(IntPtr ovHandle, byte* pStBase, int stSize, ref byte pKey, int keyLen);
        //This function for re-Initialization of heap
        [DllImport("ObjectVideoOnBoard.dll")]
        public static unsafe extern int OV_SetHeap(IntPtr ovHandle, byte* pHeapBase, int heapSize, byte* pStorageBase, int storageSize);
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_VideoBufferFrameRequested(IntPtr ovHandle);
        [DllImport("ObjectVideoOnBoard.dll")]
        public static unsafe extern int OV_SetInputs(IntPtr ovHandle, out OV_VideoFrame pVideoFrame, out OV_VideoBufferFrame pVideoBufferFrame, long* pCurTime, bool streamJpeg);
        //This function for processing frame
        [DllImport("ObjectVideoOnBoard.dll", EntryPoint = "OV_ProcessFrame")]
        public static extern int OV_ProcessFrames(IntPtr ovHandle, uint diffnl);
        //This function for useing for indicate session link status
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetConnected(IntPtr ovHandle, int isConnected);
        //This function enables or disables generating the default view
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetGenerateDefaultView(IntPtr ovHandle, int isEnabled);
        //Use the Calibration function to calibrate a "People-Only" Tracker.
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_CalibratePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples);
        //This function allows the user to set enable flag
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_EnablePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples);
        //Use this function to get the OnBoard Library ID
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetUniqueLibraryID(IntPtr pLibId);
        //Use this function to get the processes Day and Night states
        [DllImport("ObjectVideoOnBoard.dll", EntryPoint = "OV_GetDayNightState")]
        public static extern OV_STATUS OV_GetDayNightState(IntPtr ovHandle , out OV_DAY_NIGHT_STATE DayNightState);
        //This function will return licence type
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetLicenseType(IntPtr ovHandle, IntPtr LicenseName, int bufferLength);
        //Use the OV_Dispose to close Onboard instance
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_Dispose(IntPtr ovHandle);
        //This function allows for safe return of all settings to factory settings
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_FactoryReset(IntPtr ovHandle);
        //This function sets the alert streaming on or off
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetAlertStreaming(IntPtr ovHandle, int ovBool);
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetFrameStabilization(IntPtr ovHandle, int ovBool);
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_DisablePeopleOnlyTracker(IntPtr ovHandle, int ovBool);
        //Storage Functions: For Storage Manager Configuration
        [DllImport("ObjectVideoOnBoard_SampleLib.dll", EntryPoint = "OVR_StorageOpen")]
        public static extern int OVR_StorageOpen(ref OVR_StorageConfig stconfig);
        //For Storage Manager Closing
        [DllImport("ObjectVideoOnBoard_SampleLib.dll", EntryPoint = "OVR_StorageClose")]
        public static extern int OVR_StorageClose(ref OVR_StorageConfig stconfig);
        //This function allows controlling storage access
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetStorageAccess(IntPtr ovHandle, OV_STORAGE_TYPE storageType, int IsAccessAllowed);
        //Function for AddRule
        [DllImport("ObjectVideoOnBoard.dll", EntryPoint = "OV_AddRule")]
        public static extern int OV_AddRule(IntPtr ovHandle, out OV_Rule pRule);
        /// <summary>
        /// This overload and the one above bind to the same export. One passes a managed OV_Rule
        /// that is filled on return; the other passes caller-owned unmanaged memory.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll", EntryPoint = "OV_AddRule")]
        public static extern int OV_AddRule(IntPtr ovHandle, IntPtr pRule);
        /// <summary>
        /// This third overload also resolves to OV_AddRule by name. The string is marshalled with
        /// the default ANSI conversion for DllImport.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_AddRule(IntPtr ovHandle, string Name, int ovBool);
        //This function allows for setting the schedule time
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetScheduleTime(IntPtr ovHandle, OV_DAY_OF_WEEK day, uint MillisOfDay);
        //this function enables a rule
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_EnableRule(IntPtr ovHandle, OV_GUID RuleID, int ovBool);
        /// <summary>
        /// The GUID can be passed either by value as OV_GUID or as a pointer to caller-owned
        /// memory. Both overloads reach the same export.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_EnableRule(IntPtr ovHandle, IntPtr RuleID, int ovBool);
        //This is a function for to get rule count
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetRuleCount(IntPtr ovHandle);
        //Function for Getting Rules Allowed
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetAllAllowedRuleTypes(IntPtr ovHandle, out OV_RULES_ALLOWED RulesAllowed);
        //This function is for Getting Rules according to view Id
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetRulesForView(IntPtr ovHandle, OV_GUID ViewID, [In, Out] OV_Rule[] RuleBuffer, int MaxRules);
        /// <summary>
        /// pRuleBuffer must hold at least MaxRules rules. The int result is the value the native
        /// call reports, often a count.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetRulesForView(IntPtr ovHandle, IntPtr ViewID, IntPtr pRuleBuffer, int MaxRules);
        /// <summary>
        /// The array overload passes a caller-sized buffer of MaxRules rules for the native side
        /// to fill. The IntPtr forms let the caller size the buffer.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetAllRulesForSensor(IntPtr ovHandle, [In, Out] OV_Rule[] RuleBuffer, int MaxRules);
        //This is a function for getting Number of rules in view
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetNumberOfRulesInView(IntPtr ovHandle, IntPtr ViewID);
        //This function for Deleting Rule
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_DeleteRule(IntPtr ovHandle, IntPtr RuleID);
        //This function for Deleting All rules for view
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_DeleteAllRulesForView(IntPtr ovHandle, IntPtr pViewID);
        //This function for Deleting All rules from sensor
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_DeleteAllRuleFromSensor(IntPtr ovHandle);
        //Function for Getting Rule
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetRule(IntPtr ovHandle, IntPtr pRuleID, IntPtr pRule);
        //This function updates rule.
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_UpdateRule(IntPtr ovHandle, IntPtr pRule);
        //This function is for getting all allowed filter types
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetAllAllowedFilterTypes(IntPtr ovHandle, out OV_FILTERS_ALLOWED RulesAllowes);
        //This function for SaveAllRules
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SaveAllRules(IntPtr ovHandle);
        //This function for SetRuleScheduleActivation
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetRuleScheduleActivation(IntPtr ovHandle, int ovBool);
        //This function for Saving Rules
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SaveRules(IntPtr ovHandle, IntPtr pRuleID);
        //This function is to Get Rule Count in Sensor
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetNumberOfRulesInSensor(IntPtr ovHandle);
        //This function is to Get Rule
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetRules(IntPtr ovHandle, IntPtr pRuleBuffer, int MaxRules);
        //This function is used to get the size of the data returned by OV_GetForensicsData()
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetForensicsDataSize(IntPtr ovHandle);
        // Function for getting forensics data
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetForensicsData(IntPtr ovHandle, out OV_ForensicsData ovForensics);
        //checks whether forensics streaming is enabled
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsForensicsStreamingEnabled(IntPtr ovHandle);
        //This function is to Set Forensics Streaming
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetForensicsStreaming(IntPtr ovHandle, int ovBool);
        //This function is for IsSensorActivated
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsSensorActivated(IntPtr ovHandle);
        //This function is to check IsMetadataOutputAllowed
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsMetadataOutputAllowed(IntPtr ovHandle);
        //This function is for IsMultiViewAllowed
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsMultiViewAllowed(IntPtr ovHandle);
        //This function is to check Frame Stabilization
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsFrameStabilizationEnabled(IntPtr ovHandle);
        //This function is the status function to check for session link status
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsConnected(IntPtr ovHandle);
        //This function is to check Alert Streaming
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsAlertStreamingEnabled(IntPtr ovHandle);
        //This function use to Check Sensor is calibrated or not
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsSensorCalibrated(IntPtr ovHandle);
        //This function is to check IsPeopleOnlyTrackerAllowed
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsPeopleOnlyTrackerAllowed(IntPtr ovHandle);
        //This function use to Is Counting Sensor or not
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_IsCountingSensor(IntPtr ovHandle);
        //This function handles buffered messages
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_HandleMessages(IntPtr ovHandle);
        //This function returns messages which must be sent to the server
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GenerateMessages(IntPtr ovHandle, IntPtr pSendBuffer, uint sendBufferSize);
        //This function for buffering messages
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_BufferMessages(IntPtr ovHandle, IntPtr pReceiveBuffer, uint receiveBufferSize);
        //This function Gets the number of targets
        [DllImport("ObjectVideoOnBoard.dll", EntryPoint = "OV_GetTargetCount")]
        public static extern int OV_GetTargetCount(IntPtr ovHandle);
        //This function for Getting All Target Data
        [DllImport("ObjectVideoOnBoard.dll", EntryPoint = "OV_GetAllTargetData")]
        public static extern int OV_GetAllTargetData(IntPtr ovHandle, [In, Out] ref OV_Target target, int maxTargets);
        //Reset Number of Targets which been returned
        [DllImport("ObjectVideoOnBoard.dll", EntryPoint = "OV_ResetTargetsReturnedCount")]
        public static extern OV_STATUS OV_ResetTargetsReturnedCount(IntPtr ovHandle);
        //This function is for Getting Target Data For Id
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetTargetDataForId(IntPtr ovHandle, uint targetId, IntPtr pTargetTrackingdata);
        //This function is for Getting Event Occurrence Count
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetEventOccurrenceCount(IntPtr ovHandle);
        //This function use to Get Event Occurrences
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetEventOccurrences(IntPtr ovHandle, IntPtr pEvocBuffer, int maxEvocs);
        //This function use to Reset Event returned with SDK Application
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_ResetEventsReturnedCount(IntPtr ovHandle);
        //This function for Getting View State
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_VIEW_STATE OV_GetViewState(IntPtr ovHandle);
        
        //This function use to Get ViewID
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetViewID(IntPtr ovHandle, [In, Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] data);
        //This function use to Add Views
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_AddView(IntPtr ovHandle, out OV_View ovView);
        /// <summary>
        /// This overload takes a pointer to a view the caller has already marshalled. The out
        /// overload above lets the marshaller build OV_View.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_AddView(IntPtr ovHandle, IntPtr pOV_View);
        //This function use to Force View
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_ForceView(IntPtr ovHandle, out OV_View ovView);
        //This function use to Delete View
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_DeleteView(IntPtr ovHandle, out OV_View ovView);
        //This function use to Update View
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_UpdateView(IntPtr ovHandle, out OV_View ovView);
        //This function use to Get All Views
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetAllViews(IntPtr ovHandle, [In, Out]ref OV_View ovView, int i);
        //This function use to Set Default ViewID
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetDefaultViewID(IntPtr ovHandle, OV_GUID ovGuid);
        //This function use to Save All Views
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SaveAllViews(IntPtr ovHandle);
        /// <summary>
        /// This overload passes the ID as a pointer, while the one above passes OV_GUID by value.
        /// Both bind to the OV_SetDefaultViewID export.
        /// </summary>
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetDefaultViewID(IntPtr ovHandle, IntPtr pGuid);
        //This function use to Get ViewSnapshot
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetViewSnapshot(IntPtr ovHandle, IntPtr pView, IntPtr pSnapshotBuffer, uint sizeOfBuffer);
        //This function use to Get DaytimeReferenceSnapshot
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetDaytimeReferenceSnapshot(IntPtr ovHandle, IntPtr pViewID, IntPtr pSnapshotBuffer, uint sizeOfBuffer);
        //This function for SaveView
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SaveView(IntPtr ovHandle, IntPtr ViewID);
        //This function for getting View
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetView(IntPtr ovHandle, IntPtr pView, IntPtr pViewID);
        //This function use to get snapshot by ID
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetSnapshotByID(IntPtr ovHandle, IntPtr pSnapshotId, IntPtr pSnapshotBuffer, int SnapshotBufferSize);
        //This function gets the latest snapshot.
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetLatestSnapshot(IntPtr ovHandle, IntPtr pSnapshotBuffer, int snapshotBufferSize);
        //This function sets default parameter
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetDefaultParameter(IntPtr ovHandle);
        //This function use to  Save Parameters
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SaveParameters(IntPtr ovHandle);
        //This function use to set numbered parameter
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer);
        //This Funciton use to get numbered parameter
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer);
        //This function use to set parameter
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetParameter(IntPtr ovHandle, OV_PARAMETER_KEY parameterKey, IntPtr voidPointer);
        //This function use to get parameter
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetParameter(IntPtr ovHandle, OV_PARAMETER_KEY parameterKey, IntPtr voidPointer);
        //Use this function to get slider description
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetSliderDescription(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, IntPtr pSlider);
        //This function is for getting All Slider Description
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern int OV_GetAllSliderDescriptions(IntPtr ovHandle, IntPtr pSliders, uint numSLiders);
        //This function use to get slider position
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_GetSliderPosition(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, out OV_SLIDER_POSITION sliderPosition);
        //This function use to set slider position
        [DllImport("ObjectVideoOnBoard.dll")]
        public static extern OV_STATUS OV_SetSliderPosition(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, OV_SLIDER_POSITION sliderPosition);

        /// <summary>
        /// This always returns 0 and calls no native code.
        /// </summary>
        public int TransformImage() { return 0; }

        /// <summary>
        /// This always returns 0 whatever ImageVersion holds.
        /// </summary>
        public int TransformImage(String ImageVersion) { return 0; }

        /// <summary>
        /// This never calls the library. ViewID is set to a default OV_GUID so the out parameter is
        /// assigned, and the result is always OV_STATUS_FAIL.
        /// </summary>
        public OV_STATUS GetViewID(IntPtr ovHandle, out OV_GUID ViewID) 
        {
            ViewID = new OV_GUID();
            return OV_STATUS.OV_STATUS_FAIL;
        }

        /// <summary>
        /// This always returns OV_STATUS_FAIL and leaves ViewID unchanged. Use the byte[] overload
        /// to read the ID from the library.
        /// </summary>
        public OV_STATUS GetViewID(IntPtr ovHandle, ref IntPtr ViewID)
        {
            return OV_STATUS.OV_STATUS_FAIL;
        }

        public OV_STATUS SetGenerateDefaultView(IntPtr ovHandle, int isEnabled)
        {
            return OV_SetGenerateDefaultView(ovHandle, isEnabled);
        }

        public OV_VIEW_STATE GetViewState(IntPtr ovHandle)
        {
            return OV_GetViewState(ovHandle);
        }

        public OV_STATUS AddView(IntPtr ovHandle, out OV_View ovView)
        {
            return OV_AddView(ovHandle, out ovView);
        }

        public OV_STATUS AddView(IntPtr ovHandle, IntPtr pOV_View)
        {
            return OV_AddView(ovHandle, pOV_View);
        }

        public OV_STATUS ForceView(IntPtr ovHandle, out OV_View ovView)
        {
            return OV_ForceView(ovHandle, out ovView);
        }

        public OV_STATUS DeleteView(IntPtr ovHandle, out OV_View ovView)
        {
            return OV_DeleteView(ovHandle, out ovView);
        }

        public OV_STATUS UpdateView(IntPtr ovHandle, out OV_View ovView)
        {
            return OV_UpdateView(ovHandle, out ovView);
        }

        /// <summary>
        /// ovView is the first of i slots. The native side writes views from that address onward.
        /// </summary>
        public int GetAllViews(IntPtr ovHandle, ref OV_View ovView, int i)
        {
            return OV_GetAllViews(ovHandle, ref ovView, i);
        }

        public OV_STATUS SetDefaultViewID(IntPtr ovHandle, OV_GUID ovGuid)
        {
            return OV_SetDefaultViewID(ovHandle, ovGuid);
        }

        public OV_STATUS SaveAllViews(IntPtr ovHandle)
        {
            return OV_SaveAllViews(ovHandle);
        }

        public OV_STATUS SetDefaultViewID(IntPtr ovHandle, IntPtr pGuid)
        {
            return OV_SetDefaultViewID(ovHandle, pGuid);
        }

        /// <summary>
        /// data should hold 16 bytes to match the import declaration.
        /// </summary>
        public OV_STATUS GetViewID(IntPtr ovHandle, byte[] data)
        {
            return OV_GetViewID(ovHandle, data);
        }
        //This function returns the number of memory resources that need to be allocated before a call to OV_Initialize
        public int GetMemoryResourceCount()
        {
            return OV_GetMemoryResourceCount();
        }

        public IntPtr GetLibraryVersion()
        {
            return OV_GetLibraryVersion();
        }

        /// <summary>
        /// This passes straight through. The returned handle is the one every other instance call
        /// takes.
        /// </summary>
        public IntPtr Initialize(OV_SystemConfig config, out OV_MemoryResources pMemRes, int numResources, ref byte pKey, int keyLen, int segId)
        {
            return OV_Initialize(config, out pMemRes, numResources, ref pKey, keyLen, segId);
        }

        public int GetMemoryResourceList(OV_SystemConfig config, out OV_MemoryResources pMemRes)
        {
            return OV_GetMemoryResourceList(config, out pMemRes);
        }

        /// <summary>
        /// Pointer arguments go straight to native code. The caller pins the storage and keeps it
        /// alive for the call.
        /// </summary>
        public unsafe int GetHeapSize(IntPtr ovHandle, byte* pStBase, int stSize, ref byte pKey, int keyLen)
        {
            return OV_GetHeapSize(ovHandle, pStBase, stSize, ref pKey, keyLen);
        }

        /// <summary>
        /// The heap and storage blocks must outlive their use by the library, not just this call.
        /// </summary>
        public unsafe int SetHeap(IntPtr ovHandle, byte* pHeapBase, int heapSize, byte* pStorageBase, int storageSize)
        {
            return OV_SetHeap(ovHandle, pHeapBase, heapSize, pStorageBase, storageSize);
        }

        public OV_STATUS SetConnected(IntPtr ovHandle, int isConnected)
        {
            return OV_SetConnected(ovHandle, isConnected);
        }

        /// <summary>
        /// The caller owns the memory behind pCurTime and keeps it fixed during the call.
        /// </summary>
        public unsafe int SetInputs(IntPtr ovHandle, out OV_VideoFrame pVideoFrame, out OV_VideoBufferFrame pVideoBufferFrame, long* pCurTime, bool streamJpeg)
        {
            return OV_SetInputs(ovHandle, out pVideoFrame, out pVideoBufferFrame, pCurTime, streamJpeg);
        }

        /// <summary>
        /// This forwards to the native OV_ProcessFrame export through the EntryPoint mapping.
        /// </summary>
        public int ProcessFrames(IntPtr ovHandle, uint diffnl)
        {
            return OV_ProcessFrames(ovHandle, diffnl);
        }

        public int VideoBufferFrameRequested(IntPtr ovHandle)
        {
            return OV_VideoBufferFrameRequested(ovHandle);
        }

        /// <summary>
        /// This calls into the separate storage manager DLL.
        /// </summary>
        public int StorageOpen(ref OVR_StorageConfig stconfig)
        {
            return OVR_StorageOpen(ref stconfig);
        }

        public int StorageClose(ref OVR_StorageConfig stconfig)
        {
            return OVR_StorageClose(ref stconfig);
        }

        public OV_STATUS SetStorageAccess(IntPtr ovHandle, OV_STORAGE_TYPE storageType, int IsAccessAllowed)
        {
            return OV_SetStorageAccess(ovHandle, storageType, IsAccessAllowed);
        }

        public int AddRule(IntPtr ovHandle, out OV_Rule pRule) 
        
        {
            return OV_AddRule(ovHandle, out pRule);
        }

        public int AddRule(IntPtr ovHandle, IntPtr pRule)
        {
            return OV_AddRule(ovHandle, pRule);
        }

        /// <summary>
        /// Name is converted to an ANSI string for the native call.
        /// </summary>
        public int AddRule(IntPtr ovHandle, String Name, int ovBool)
        {
            return OV_AddRule(ovHandle, Name, ovBool);
        }

        public OV_STATUS EnableRule(IntPtr ovHandle, OV_GUID RuleID, int ovBool)
        {
            return OV_EnableRule(ovHandle, RuleID, ovBool);
        }

        public OV_STATUS EnableRule(IntPtr ovHandle, IntPtr RuleID, int ovBool)
        {
            return OV_EnableRule(ovHandle, RuleID, ovBool);
        }

        public OV_STATUS DeleteRule(IntPtr ovHandle, IntPtr RuleID)
        {
            return OV_DeleteRule(ovHandle, RuleID);
        }

        public OV_STATUS DeleteAllRulesForView(IntPtr ovHandle, IntPtr pViewID)
        {
            return OV_DeleteAllRulesForView(ovHandle, pViewID);
        }

        public OV_STATUS DeleteAllRulesFromSensor(IntPtr ovHandle)
        {
            return OV_DeleteAllRuleFromSensor(ovHandle);
        }

        public int GetForensicsDataSize(IntPtr ovHandle)
        {
            return OV_GetForensicsDataSize(ovHandle);
        }

        public int GetForensicsData(IntPtr ovHandle, out OV_ForensicsData ovForensics)
        {
            return OV_GetForensicsData(ovHandle, out ovForensics);
        }

        public int IsForensicsStreamingEnabled(IntPtr ovHandle)
        {
            return OV_IsForensicsStreamingEnabled(ovHandle);
        }

        public OV_STATUS SetForensicsStreaming(IntPtr ovHandle, int ovBool)
        {
            return OV_SetForensicsStreaming(ovHandle, ovBool);
        }

        public int IsSensorActivated(IntPtr ovHandle)
        {
            return OV_IsSensorActivated(ovHandle);
        }

        public int IsMetadataOutputAllowed(IntPtr ovHandle)
        {
            return OV_IsMetadataOutputAllowed(ovHandle);
        }

        public int IsMultiViewAllowed(IntPtr ovHandle)
        {
            return OV_IsMultiViewAllowed(ovHandle);
        }

        public int IsFrameStabilizationEnabled(IntPtr ovHandle)
        {
            return OV_IsFrameStabilizationEnabled(ovHandle);
        }

        public int IsConnected(IntPtr ovHandle)
        {
            return OV_IsConnected(ovHandle);
        }

        public int IsAlertStreamingEnabled(IntPtr ovHandle)
        {
            return OV_IsAlertStreamingEnabled(ovHandle);
        }

        public int IsSensorCalibrated(IntPtr ovHandle)
        {
            return OV_IsSensorCalibrated(ovHandle);
        }

        public int IsPeopleOnlyTrackerAllowed(IntPtr ovHandle)
        {
            return OV_IsPeopleOnlyTrackerAllowed(ovHandle);
        }

        public int IsCountingSensor(IntPtr ovHandle)
        {
            return OV_IsCountingSensor(ovHandle);
        }

        public OV_STATUS HandleMessages(IntPtr ovHandle)
        {
            return OV_HandleMessages(ovHandle);
        }

        public int GenerateMessages(IntPtr ovHandle, IntPtr pSendBuffer, uint sendBufferSize)
        {
            return OV_GenerateMessages(ovHandle, pSendBuffer, sendBufferSize);
        }

        public int GetTargetCount(IntPtr ovHandle)
        {
            return OV_GetTargetCount(ovHandle);
        }

        /// <summary>
        /// target is the first of maxTargets slots the library may fill.
        /// </summary>
        public int GetAllTargetData(IntPtr ovHandle, ref OV_Target target, int maxTargets)
        {
            return OV_GetAllTargetData(ovHandle, ref target, maxTargets);
        }

        public int GetEventOccurrenceCount(IntPtr ovHandle)
        {
            return OV_GetEventOccurrenceCount(ovHandle);
        }

        public int GetEventOccurrences(IntPtr ovHandle, IntPtr pEvocBuffer, int maxEvocs)
        {
            return OV_GetEventOccurrences(ovHandle, pEvocBuffer, maxEvocs);
        }

        public OV_STATUS GetLicenseType(IntPtr ovHandle, IntPtr pLicenseName, int bufferLength)
        {
            return OV_GetLicenseType(ovHandle, pLicenseName, bufferLength);
        }

        /// <summary>
        /// ovHandle must not be used after this returns.
        /// </summary>
        public OV_STATUS DisposeOV(IntPtr ovHandle)
        {
            return OV_Dispose(ovHandle);
        }

        public OV_STATUS FactoryReset(IntPtr ovHandle)
        {
            return OV_FactoryReset(ovHandle);
        }

        public OV_STATUS SetAlertStreaming(IntPtr ovHandle, int ovBool)
        {
            return OV_SetAlertStreaming(ovHandle, ovBool);
        }

        public OV_STATUS GetRule(IntPtr ovHandle, IntPtr pRuleID, IntPtr pRule)
        {
            return OV_GetRule(ovHandle, pRuleID, pRule);
        }

        public OV_STATUS UpdateRule(IntPtr ovHandle, IntPtr pRule)
        {
            return OV_UpdateRule(ovHandle, pRule);
        }

        public OV_STATUS GetAllAllowedRuleTypes(IntPtr ovHandle, out OV_RULES_ALLOWED RulesAllowed)
        {
            return OV_GetAllAllowedRuleTypes(ovHandle, out RulesAllowed);
        }

        public OV_STATUS GetAllAllowedFilterTypes(IntPtr ovHandle, out OV_FILTERS_ALLOWED RulesAllowes)
        {
            return OV_GetAllAllowedFilterTypes(ovHandle, out RulesAllowes);
        }

        public OV_STATUS SaveAllRules(IntPtr ovHandle)
        {
            return OV_SaveAllRules(ovHandle);
        }

        public OV_STATUS SetRuleScheduleActivation(IntPtr ovHandle, int ovBool)
        {
            return OV_SetRuleScheduleActivation(ovHandle, ovBool);
        }

        public OV_STATUS SaveRules(IntPtr ovHandle, IntPtr pRuleID)
        {
            return OV_SaveRules(ovHandle, pRuleID);
        }

        public int GetRuleCount(IntPtr ovHandle)
        {
            return OV_GetRuleCount(ovHandle);
        }

        /// <summary>
        /// The array is sized to MaxRules and the native side fills it. MaxRules caps how many rules are
        /// returned.
        /// </summary>
        public int GetRulesForView(IntPtr ovHandle, OV_GUID ViewID, out OV_Rule[] RuleBuffer, int MaxRules)
        {
            RuleBuffer = new OV_Rule[MaxRules];
            return OV_GetRulesForView(ovHandle, ViewID, RuleBuffer, MaxRules);
        }

        public int GetRulesForView(IntPtr ovHandle, IntPtr ViewID, IntPtr pRuleBuffer, int MaxRules)
        {
            return OV_GetRulesForView(ovHandle, ViewID, pRuleBuffer, MaxRules);
        }

        public int GetAllRulesForSensor(IntPtr ovHandle, out OV_Rule[] RuleBuffer, int MaxRules)
        {
            RuleBuffer = new OV_Rule[MaxRules];
            return OV_GetAllRulesForSensor(ovHandle, RuleBuffer, MaxRules);
        }

        public int GetNumberOfRulesInView(IntPtr ovHandle, IntPtr ViewID)
        {
            return OV_GetNumberOfRulesInView(ovHandle, ViewID);
        }

        public int GetNumberOfRulesInSensor(IntPtr ovHandle)
        {
            return OV_GetNumberOfRulesInSensor(ovHandle);
        }

        public int GetRules(IntPtr ovHandle, IntPtr pRuleBuffer, int MaxRules)
        {
            return OV_GetRules(ovHandle, pRuleBuffer, MaxRules);
        }

        public OV_STATUS GetUniqueLibraryID(IntPtr pLibId)
        {
            return OV_GetUniqueLibraryID(pLibId);
        }

        public OV_STATUS SetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer)
        {
            return OV_SetNumberedParameter(ovHandle, parameterKey, voidPointer);
        }

        public OV_STATUS GetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer)
        {
            return OV_GetNumberedParameter(ovHandle, parameterKey, voidPointer);
        }

        public OV_STATUS GetTargetDataForId(IntPtr ovHandle, uint targetId, IntPtr pTargetTrackingdata)
        {
            return OV_GetTargetDataForId(ovHandle, targetId, pTargetTrackingdata);
        }

        /// <summary>
        /// The buffer size is signed. Pass the real capacity of pSnapshotBuffer.
        /// </summary>
        public int GetSnapshotByID(IntPtr ovHandle, IntPtr pSnapshotId, IntPtr pSnapshotBuffer, int SnapshotBufferSize)
        {
            return OV_GetSnapshotByID(ovHandle, pSnapshotId, pSnapshotBuffer, SnapshotBufferSize);
        }

        public int GetLatestSnapshot(IntPtr ovHandle, IntPtr pSnapshotBuffer, int snapshotBufferSize)
        {
            return OV_GetLatestSnapshot(ovHandle, pSnapshotBuffer, snapshotBufferSize);
        }

        public OV_STATUS CalibratePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples)
        {
            return OV_CalibratePeopleOnlyTracker(ovHandle, pCalibrationSamples, numSamples);
        }

        public OV_STATUS EnablePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples)
        {
            return OV_EnablePeopleOnlyTracker(ovHandle, pCalibrationSamples, numSamples);
        }

        public OV_STATUS SetDefaultParameter(IntPtr ovHandle)
        {
            return OV_SetDefaultParameter(ovHandle);
        }

        public OV_STATUS SaveParameters(IntPtr ovHandle)
        {
            return OV_SaveParameters(ovHandle);
        }

        public OV_STATUS SetScheduleTime(IntPtr ovHandle, OV_DAY_OF_WEEK day, uint MillisOfDay)
        {
            return OV_SetScheduleTime(ovHandle, day, MillisOfDay);
        }

        public OV_STATUS SetFrameStabilization(IntPtr ovHandle, int ovBool)
        {
            return OV_SetFrameStabilization(ovHandle, ovBool);
        }

        public OV_STATUS DisablePeopleOnlyTracker(IntPtr ovHandle, int ovBool)
        {
            return OV_DisablePeopleOnlyTracker(ovHandle, ovBool);
        }

        public OV_STATUS ResetTargetsReturnedCount(IntPtr ovHandle)
        {
            return OV_ResetTargetsReturnedCount(ovHandle);
        }

        /// <summary>
        /// sizeOfBuffer has to match the memory the caller allocated.
        /// </summary>
        public int GetViewSnapshot(IntPtr ovHandle, IntPtr pView, IntPtr pSnapshotBuffer, uint sizeOfBuffer)
        {
            return OV_GetViewSnapshot(ovHandle, pView, pSnapshotBuffer, sizeOfBuffer);
        }

        public OV_STATUS GetDaytimeReferenceSnapshot(IntPtr ovHandle, IntPtr pViewID, IntPtr pSnapshotBuffer, uint sizeOfBuffer)
        {
            return OV_GetDaytimeReferenceSnapshot(ovHandle, pViewID, pSnapshotBuffer, sizeOfBuffer);
        }

        public OV_STATUS SaveView(IntPtr ovHandle, IntPtr ViewID)
        {
            return OV_SaveView(ovHandle, ViewID);
        }

        public OV_STATUS GetView(IntPtr ovHandle, IntPtr pView, IntPtr pViewID)
        {
            return OV_GetView(ovHandle, pView, pViewID);
        }

        public OV_STATUS ResetEventsReturnedCount(IntPtr ovHandle)
        {
            return OV_ResetEventsReturnedCount(ovHandle);
        }

        public OV_STATUS BufferMessages(IntPtr ovHandle, IntPtr pReceiveBuffer, uint receiveBufferSize)
        {
            return OV_BufferMessages(ovHandle, pReceiveBuffer, receiveBufferSize);
        }

        public OV_STATUS GetDayNightState(IntPtr ovHandle, out OV_DAY_NIGHT_STATE DayNightState)
        {
            return OV_GetDayNightState(ovHandle, out DayNightState);
        }

        public OV_STATUS GetSliderDescription(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, IntPtr pSlider)
        {
            return OV_GetSliderDescription(ovHandle, sliderType, pSlider);
        }

        public int GetAllSliderDescriptions(IntPtr ovHandle, IntPtr pSliders, uint numSLiders)
        {
            return OV_GetAllSliderDescriptions(ovHandle, pSliders, numSLiders);
        }

        public OV_STATUS GetSliderPosition(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, out OV_SLIDER_POSITION sliderPosition)
        {
            return OV_GetSliderPosition(ovHandle, sliderType, out sliderPosition);
        }

        public OV_STATUS SetSliderPosition(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, OV_SLIDER_POSITION sliderPosition)
        {
            return OV_SetSliderPosition(ovHandle, sliderType, sliderPosition);
        }

        /// <summary>
        /// voidPointer must point to the type parameterKey expects, in caller-owned memory.
        /// </summary>
        public OV_STATUS SetParameter(IntPtr ovHandle, OV_PARAMETER_KEY parameterKey, IntPtr voidPointer)
        {
            return OV_SetParameter(ovHandle, parameterKey, voidPointer);
        }

        public OV_STATUS GetParameter(IntPtr ovHandle, OV_PARAMETER_KEY parameterKey, IntPtr voidPointer)
        {
            return OV_GetParameter(ovHandle, parameterKey, voidPointer);
        }
    }
}
