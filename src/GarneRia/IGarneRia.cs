using System;

namespace GarneRia
{
    /// <summary>
    /// The analytics library as OVWrapper calls it; DecryptedOvDllWrapper and
    /// UnEncryptedOvDllWrapper bind it to the two builds of the native library.
    /// </summary>
    public interface IGarneRia
    {
        int TransformImage(string key);
        int GetMemoryResourceCount();
        int GetMemoryResourceList(OV_SystemConfig config, out OV_MemoryResources pMemRes);
        IntPtr GetLibraryVersion();
        IntPtr Initialize(OV_SystemConfig config, out OV_MemoryResources pMemRes, int numResources, ref byte pKey, int keyLen, int segId);
        unsafe int GetHeapSize(IntPtr ovHandle, byte* pStBase, int stSize, ref byte pKey, int keyLen);
        unsafe int SetHeap(IntPtr ovHandle, byte* pHeapBase, int heapSize, byte* pStorageBase, int storageSize);
        int StorageOpen(ref OVR_StorageConfig stconfig);
        OV_STATUS SetStorageAccess(IntPtr ovHandle, OV_STORAGE_TYPE storageType, int IsAccessAllowed);
        OV_STATUS SetForensicsStreaming(IntPtr ovHandle, int ovBool);
        OV_STATUS SetGenerateDefaultView(IntPtr ovHandle, int isEnabled);
        OV_STATUS SetConnected(IntPtr ovHandle, int isConnected);
        OV_STATUS SetAlertStreaming(IntPtr ovHandle, int ovBool);
        OV_STATUS DisposeOV(IntPtr ovHandle);
        OV_STATUS GetLicenseType(IntPtr ovHandle, IntPtr pLicenseName, int bufferLength);
        OV_STATUS GetAllAllowedRuleTypes(IntPtr ovHandle, out OV_RULES_ALLOWED RulesAllowed);
        OV_STATUS GetDayNightState(IntPtr ovHandle, out OV_DAY_NIGHT_STATE DayNightState);
        int IsConnected(IntPtr ovHandle);
        int IsForensicsStreamingEnabled(IntPtr ovHandle);
        int IsSensorActivated(IntPtr ovHandle);
        int IsMetadataOutputAllowed(IntPtr ovHandle);
        int IsMultiViewAllowed(IntPtr ovHandle);
        int IsFrameStabilizationEnabled(IntPtr ovHandle);
        int IsAlertStreamingEnabled(IntPtr ovHandle);
        int IsSensorCalibrated(IntPtr ovHandle);
        int IsPeopleOnlyTrackerAllowed(IntPtr ovHandle);
        int IsCountingSensor(IntPtr ovHandle);
        OV_VIEW_STATE GetViewState(IntPtr ovHandle);
        OV_STATUS SetSliderPosition(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, OV_SLIDER_POSITION sliderPosition);
        OV_STATUS SetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer);
        OV_STATUS GetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer);
        OV_STATUS SetDefaultParameter(IntPtr ovHandle);
        OV_STATUS SaveParameters(IntPtr ovHandle);
        OV_STATUS AddView(IntPtr ovHandle, out OV_View ovView);
        OV_STATUS SetDefaultViewID(IntPtr ovHandle, IntPtr pGuid);
        OV_STATUS GetViewID(IntPtr ovHandle, byte[] data);
        int VideoBufferFrameRequested(IntPtr ovHandle);
        unsafe int SetInputs(IntPtr ovHandle, out OV_VideoFrame pVideoFrame, out OV_VideoBufferFrame pVideoBufferFrame, long* pCurTime, bool streamJpeg);
        int ProcessFrames(IntPtr ovHandle, uint diffnl);
        int GetEventOccurrenceCount(IntPtr ovHandle);
        int GetEventOccurrences(IntPtr ovHandle, IntPtr pEvocBuffer, int maxEvocs);
        int GetTargetCount(IntPtr ovHandle);
        int GetAllTargetData(IntPtr ovHandle, ref OV_Target target, int maxTargets);
        OV_STATUS ResetTargetsReturnedCount(IntPtr ovHandle);
        int AddRule(IntPtr ovHandle, IntPtr pRule);
        OV_STATUS GetRule(IntPtr ovHandle, IntPtr pRuleID, IntPtr pRule);
        OV_STATUS EnableRule(IntPtr ovHandle, IntPtr RuleID, int ovBool);
        int GetRuleCount(IntPtr ovHandle);
        int GetNumberOfRulesInView(IntPtr ovHandle, IntPtr ViewID);
        int GetRulesForView(IntPtr ovHandle, IntPtr ViewID, IntPtr pRuleBuffer, int MaxRules);
        OV_STATUS DeleteAllRulesForView(IntPtr ovHandle, IntPtr pViewID);
        OV_STATUS DeleteAllRulesFromSensor(IntPtr ovHandle);
    }
}
