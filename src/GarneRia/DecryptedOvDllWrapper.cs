/*
 * Exposes a native video-analytics library through the IGarneRia interface. Each native export is
 * declared once or more as a static extern, and an instance method forwards to it. The class has
 * no fields, so every piece of state lives on the native side behind the IntPtr that Initialize
 * returns, and most other methods take that IntPtr as their first argument. How values cross the
 * boundary is set entirely by the DllImport attributes and the parameter modifiers. Out structs
 * are written by the native code, IntPtr buffers are allocated and freed by the caller, and raw
 * byte or long pointers need memory the caller has fixed.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace GarneRia
{
    /// <summary>
    /// Wraps the native analytics library behind IGarneRia so callers never touch the DllImport
    /// declarations directly. Almost every member is a pass-through: it adds no checks and returns
    /// the native status or count unchanged. The ovHandle parameter is the handle returned by
    /// Initialize and must stay valid until DisposeOV is called on it.
    /// </summary>
    public class DecryptedOvDllWrapper : IGarneRia
    {
        //describes the DLLs that we will be calling into
        [DllImport("ImageSupport.dll", ExactSpelling = true)]
        public static extern void ImageSupportSetup(ref byte appData);

        /// <summary>
        /// Returns the native pointer unconverted, so reading text from it is left to the caller,
        /// for example with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern IntPtr OV_GetLibraryVersion();

        /// <summary>
        /// Takes no handle, so nothing in this declaration ties it to a prior Initialize call.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetMemoryResourceCount();

        /// <summary>
        /// OV_SystemConfig goes by value and the memory-resource struct comes back through out. The
        /// key is passed as a ref to its first byte plus an explicit keyLen, so the native side
        /// receives a bare address and only that length tells it how far to read. The returned
        /// IntPtr is the handle that nearly every later declaration takes as ovHandle.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern IntPtr OV_Initialize(OV_SystemConfig config, out OV_MemoryResources pMemRes, int numResources, ref byte pKey, int keyLen, int segId);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetMemoryResourceList(OV_SystemConfig config, out OV_MemoryResources pMemRes);

        /// <summary>
        /// Raw byte pointers mean callers need an unsafe context and must keep pStBase pinned, with
        /// fixed or a GCHandle, or in unmanaged memory while the call runs. The key again travels
        /// as a ref to its first byte with a separate length.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static unsafe extern int OV_GetHeapSize(IntPtr ovHandle, byte* pStBase, int stSize, ref byte pKey, int keyLen);

        /// <summary>
        /// Heap and storage regions arrive as bare pointers with sizes. The marshaler passes those
        /// addresses through untouched; it neither pins nor copies anything itself.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static unsafe extern int OV_SetHeap(IntPtr ovHandle, byte* pHeapBase, int heapSize, byte* pStorageBase, int storageSize);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_VideoBufferFrameRequested(IntPtr ovHandle);

        /// <summary>
        /// Both frame structs are out parameters, so the native side writes them and the caller
        /// need not initialize them. pCurTime is a raw long pointer. streamJpeg is a bool with no
        /// MarshalAs, so it crosses as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static unsafe extern int OV_SetInputs(IntPtr ovHandle, out OV_VideoFrame pVideoFrame, out OV_VideoBufferFrame pVideoBufferFrame, 
            long* pCurTime, bool streamJpeg);

        /// <summary>
        /// EntryPoint binds the plural managed name to the singular native export OV_ProcessFrame.
        /// Without EntryPoint, the first call would look for an export named OV_ProcessFrames and
        /// throw EntryPointNotFoundException if none exists.
        /// </summary>
        [DllImport("ImageSupport.dll", EntryPoint = "OV_ProcessFrame")]
        public static extern int OV_ProcessFrames(IntPtr ovHandle, uint diffnl);

        /// <summary>
        /// Flag-like arguments such as isConnected are plain ints throughout these declarations, so
        /// the value the caller gives reaches the native side with no bool conversion.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetConnected(IntPtr ovHandle, int isConnected);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetGenerateDefaultView(IntPtr ovHandle, int isEnabled);

        /// <summary>
        /// pCalibrationSamples is an unmanaged buffer owned by the caller. The pointer carries no
        /// length, so numSamples is the only count the native side gets and must match what the
        /// buffer holds.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_CalibratePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_EnablePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples);

        /// <summary>
        /// Takes no handle. pLibId must point to memory the caller has allocated for whatever the
        /// native side writes there.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetUniqueLibraryID(IntPtr pLibId);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetDayNightState(IntPtr ovHandle, out OV_DAY_NIGHT_STATE DayNightState);

        /// <summary>
        /// LicenseName is a caller-owned buffer and bufferLength is its capacity. No string
        /// marshaling happens, so decoding the result is up to the caller.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetLicenseType(IntPtr ovHandle, IntPtr LicenseName, int bufferLength);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_Dispose(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_FactoryReset(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetAlertStreaming(IntPtr ovHandle, int ovBool);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetFrameStabilization(IntPtr ovHandle, int ovBool);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_DisablePeopleOnlyTracker(IntPtr ovHandle, int ovBool);

        /// <summary>
        /// These two storage calls come from a second native library and take no handle. The config
        /// struct goes by ref, so any fields the native call writes are visible in the caller's
        /// variable afterwards.
        /// </summary>
        [DllImport("ObjectVideoOnBoard_SampleLib.dll")]
        public static extern int OVR_StorageOpen(ref OVR_StorageConfig stconfig);

        [DllImport("ObjectVideoOnBoard_SampleLib.dll")]
        public static extern int OVR_StorageClose(ref OVR_StorageConfig stconfig);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetStorageAccess(IntPtr ovHandle, OV_STORAGE_TYPE storageType, int IsAccessAllowed);

        /// <summary>
        /// Three overloads bind to the same export with different signatures: one lets the native
        /// side fill a managed OV_Rule, one passes a caller-owned unmanaged rule, and one passes a
        /// name and an int. The string overload uses the default CharSet, so Name is marshaled as a
        /// zero-terminated ANSI string.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern int OV_AddRule(IntPtr ovHandle, out OV_Rule pRule);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_AddRule(IntPtr ovHandle, IntPtr pRule);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_AddRule(IntPtr ovHandle, string Name, int ovBool);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetScheduleTime(IntPtr ovHandle, OV_DAY_OF_WEEK day, uint MillisOfDay);

        /// <summary>
        /// The OV_GUID overload copies the GUID struct onto the call by value. The IntPtr overload
        /// passes an address that the caller keeps valid for the call.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_EnableRule(IntPtr ovHandle, OV_GUID RuleID, int ovBool);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_EnableRule(IntPtr ovHandle, IntPtr RuleID, int ovBool);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetRuleCount(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetAllAllowedRuleTypes(IntPtr ovHandle, out OV_RULES_ALLOWED RulesAllowed);

        /// <summary>
        /// [In, Out] makes the marshaler copy the array's contents back after the call when OV_Rule
        /// is not blittable; a blittable array is pinned and written in place. The array's length
        /// does not travel, so MaxRules is the only capacity the native side sees.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetRulesForView(IntPtr ovHandle, OV_GUID ViewID, [In, Out] OV_Rule[] RuleBuffer, int MaxRules);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetRulesForView(IntPtr ovHandle, IntPtr ViewID, IntPtr pRuleBuffer, int MaxRules);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetAllRulesForSensor(IntPtr ovHandle, [In, Out] OV_Rule[] RuleBuffer, int MaxRules);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetNumberOfRulesInView(IntPtr ovHandle, IntPtr ViewID);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_DeleteRule(IntPtr ovHandle, IntPtr RuleID);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_DeleteAllRulesForView(IntPtr ovHandle, IntPtr pViewID);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_DeleteAllRuleFromSensor(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetRule(IntPtr ovHandle, IntPtr pRuleID, IntPtr pRule);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_UpdateRule(IntPtr ovHandle, IntPtr pRule);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetAllAllowedFilterTypes(IntPtr ovHandle, out OV_FILTERS_ALLOWED RulesAllowes);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SaveAllRules(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetRuleScheduleActivation(IntPtr ovHandle, int ovBool);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SaveRules(IntPtr ovHandle, IntPtr pRuleID);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetNumberOfRulesInSensor(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetRules(IntPtr ovHandle, IntPtr pRuleBuffer, int MaxRules);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetForensicsDataSize(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetForensicsData(IntPtr ovHandle, out OV_ForensicsData ovForensics);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsForensicsStreamingEnabled(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetForensicsStreaming(IntPtr ovHandle, int ovBool);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsSensorActivated(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsMetadataOutputAllowed(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsMultiViewAllowed(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsFrameStabilizationEnabled(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsConnected(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsAlertStreamingEnabled(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsSensorCalibrated(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsPeopleOnlyTrackerAllowed(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_IsCountingSensor(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_HandleMessages(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GenerateMessages(IntPtr ovHandle, IntPtr pSendBuffer, uint sendBufferSize);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_BufferMessages(IntPtr ovHandle, IntPtr pReceiveBuffer, uint receiveBufferSize);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetTargetCount(IntPtr ovHandle);

        /// <summary>
        /// The ref passes the address of a single OV_Target. A maxTargets above one therefore only
        /// describes memory the caller owns when that ref is the first element of an array at least
        /// that long, as in ref targets[0].
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetAllTargetData(IntPtr ovHandle, [In, Out]ref OV_Target target, int maxTargets);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_ResetTargetsReturnedCount(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetTargetDataForId(IntPtr ovHandle, uint targetId, IntPtr pTargetTrackingdata);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetEventOccurrenceCount(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetEventOccurrences(IntPtr ovHandle, IntPtr pEvocBuffer, int maxEvocs);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_ResetEventsReturnedCount(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_VIEW_STATE OV_GetViewState(IntPtr ovHandle);

        /// <summary>
        /// The array is declared as an LPArray with SizeConst 16, so the view ID buffer is sized at
        /// sixteen bytes. [In, Out] leaves the bytes the native side writes in that same array
        /// after the call.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetViewID(IntPtr ovHandle, [In, Out, MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, 
            SizeConst = (16))] byte[] data);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_AddView(IntPtr ovHandle, out OV_View ovView);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_AddView(IntPtr ovHandle, IntPtr pOV_View);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_ForceView(IntPtr ovHandle, out OV_View ovView);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_DeleteView(IntPtr ovHandle, out OV_View ovView);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_UpdateView(IntPtr ovHandle, out OV_View ovView);

        /// <summary>
        /// As with the target call, i is a count paired with a single ref struct, so it only fits
        /// caller memory when ovView is the first element of an array of at least i views.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetAllViews(IntPtr ovHandle, [In, Out] ref OV_View ovView, int i);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetDefaultViewID(IntPtr ovHandle, OV_GUID ovGuid);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetDefaultViewID(IntPtr ovHandle, IntPtr pGuid);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SaveAllViews(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetViewSnapshot(IntPtr ovHandle, IntPtr pView, IntPtr pSnapshotBuffer, uint sizeOfBuffer);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetDaytimeReferenceSnapshot(IntPtr ovHandle, IntPtr pViewID, IntPtr pSnapshotBuffer, uint sizeOfBuffer);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SaveView(IntPtr ovHandle, IntPtr ViewID);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetView(IntPtr ovHandle, IntPtr pView, IntPtr pViewID);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetSnapshotByID(IntPtr ovHandle, IntPtr pSnapshotId, IntPtr pSnapshotBuffer, int SnapshotBufferSize);

        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetLatestSnapshot(IntPtr ovHandle, IntPtr pSnapshotBuffer, int snapshotBufferSize);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetDefaultParameters(IntPtr ovHandle);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SaveParameters(IntPtr ovHandle);

        /// <summary>
        /// Both the numbered and the keyed parameter accessors exchange values through an untyped
        /// pointer. The caller allocates memory of the size that the chosen key's value needs, then
        /// writes or reads it with Marshal methods.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetParameter(IntPtr ovHandle, OV_PARAMETER_KEY parameterKey, IntPtr voidPointer);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetParameter(IntPtr ovHandle, OV_PARAMETER_KEY parameterKey, IntPtr voidPointer);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetSliderDescription(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, IntPtr pSlider);

        /// <summary>
        /// pSliders points to a caller buffer meant for numSLiders descriptions. This returns an
        /// int, unlike the single-slider getter above, which returns OV_STATUS.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern int OV_GetAllSliderDescriptions(IntPtr ovHandle, IntPtr pSliders, uint numSLiders);

        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_GetSliderPosition(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, out OV_SLIDER_POSITION sliderPosition);

        /// <summary>
        /// A slider position goes by value on set and by out on get, so positions need no unmanaged
        /// buffer.
        /// </summary>
        [DllImport("ImageSupport.dll")]
        public static extern OV_STATUS OV_SetSliderPosition(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, OV_SLIDER_POSITION sliderPosition);

        /// <summary>
        /// Returns 1 on every normal return. ImageSupportSetup has no return value, so the constant
        /// only means the call did not throw.
        /// </summary>
        public int TransformImage()
        {
            string key = "abcdefghijklmnop";
            byte[] b = System.Text.Encoding.ASCII.GetBytes(key);
            ImageSupportSetup(ref b[0]);
            return 1;
        }

        /// <summary>
        /// The key is encoded as ASCII, so characters outside that range become '?' bytes. A null
        /// key makes GetBytes throw ArgumentNullException. An empty key gives a zero-length array,
        /// and b[0] then throws IndexOutOfRangeException before any native call.
        /// </summary>
        public int TransformImage(string key)
        {
            byte[] b = System.Text.Encoding.ASCII.GetBytes(key);
            // Passing ref b[0] pins the array for this call and hands over only the first byte's
            // address, with no length and no terminating zero.
            ImageSupportSetup(ref b[0]);
            return 1;
        }

        public OV_STATUS GetViewID(IntPtr ovHandle, out OV_GUID ViewID)
        {
            ViewID = new OV_GUID();
            return OV_STATUS.OV_STATUS_FAIL;
        }

        public OV_STATUS GetViewID(IntPtr ovHandle, ref IntPtr ViewID)
        {
            return OV_STATUS.OV_STATUS_FAIL;
        }

        public OV_STATUS SetGenerateDefaultView(IntPtr ovHandle, int isEnabled)
        {
            return OV_SetGenerateDefaultView(ovHandle, isEnabled);
        }

        /// <summary>
        /// This is the only place the wrapper checks the handle. A zero handle returns
        /// OV_INVALID_VIEW without calling into the library, while every nonzero value is passed on
        /// as is. For example, GetViewState(IntPtr.Zero) yields OV_INVALID_VIEW with no native
        /// call.
        /// </summary>
        public OV_VIEW_STATE GetViewState(IntPtr ovHandle)
        {
            if (ovHandle != (System.IntPtr)0)
                return OV_GetViewState(ovHandle);
            else
                return OV_VIEW_STATE.OV_INVALID_VIEW;
        }

        /// <summary>
        /// The out overload lets native code fill a managed OV_View. The IntPtr overload below
        /// passes a view the caller has laid out in unmanaged memory and still owns afterwards.
        /// </summary>
        public OV_STATUS AddView(IntPtr ovHandle, out OV_View ovView)
        {
            return OV_AddView(ovHandle, out ovView);
        }

        public OV_STATUS AddView(IntPtr ovHandle, IntPtr pOV_View)
        {
            return OV_AddView(ovHandle, pOV_View);
        }

        /// <summary>
        /// ForceView, DeleteView and UpdateView all pass the view as out, so callers need not
        /// initialize ovView first. Whatever the native side writes is what the caller sees
        /// afterwards.
        /// </summary>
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
        /// Only the address of ovView is passed, so an i above one needs ovView to be the first
        /// element of an array of at least i views.
        /// </summary>
        public int GetAllViews(IntPtr ovHandle, ref OV_View ovView, int i)
        {
            return OV_GetAllViews(ovHandle, ref ovView, i);
        }

        /// <summary>
        /// The OV_GUID overload copies the ID by value. The IntPtr overload that follows passes an
        /// address instead.
        /// </summary>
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
        /// data should hold sixteen bytes to match the declaration. The view ID is written into it
        /// in place.
        /// </summary>
        public OV_STATUS GetViewID(IntPtr ovHandle, byte[] data)
        {
            return OV_GetViewID(ovHandle, data);
        }

        /// <summary>
        /// Neither this nor GetLibraryVersion takes a handle, so both can run without an
        /// initialized instance on the native side.
        /// </summary>
        public int GetMemoryResourceCount()
        {
            return OV_GetMemoryResourceCount();
        }

        public IntPtr GetLibraryVersion()
        {
            return OV_GetLibraryVersion();
        }

        /// <summary>
        /// Every argument passes through unchanged. Callers supply ref keyBytes[0] with keyLen
        /// equal to keyBytes.Length, and a zero return is not checked before it reaches them.
        /// </summary>
        public IntPtr Initialize(OV_SystemConfig config, out OV_MemoryResources pMemRes, int numResources,  ref byte pKey, int keyLen, int segId)
        {
            return OV_Initialize(config, out pMemRes, numResources, ref pKey, keyLen, segId);
        }

        public int GetMemoryResourceList(OV_SystemConfig config, out OV_MemoryResources pMemRes)
        {
            return OV_GetMemoryResourceList(config, out pMemRes);
        }

        /// <summary>
        /// The unsafe signature requires callers to compile with unsafe code enabled and to fix
        /// pStBase and their key bytes for the call.
        /// </summary>
        public unsafe int GetHeapSize(IntPtr ovHandle, byte* pStBase, int stSize, ref byte pKey, int keyLen)
        {
            return OV_GetHeapSize(ovHandle, pStBase, stSize, ref pKey, keyLen);
        }

        /// <summary>
        /// pHeapBase and pStorageBase are forwarded as raw addresses. The sizes are whatever the
        /// caller passes; they are not checked against GetHeapSize here.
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
        /// pCurTime must point to a long that the caller keeps fixed while the call runs. Both
        /// frame structs come back through out.
        /// </summary>
        public unsafe int SetInputs(IntPtr ovHandle, out OV_VideoFrame pVideoFrame, out OV_VideoBufferFrame pVideoBufferFrame, 
            long* pCurTime, bool streamJpeg)
        {
            return OV_SetInputs(ovHandle, out pVideoFrame, out pVideoBufferFrame, pCurTime, streamJpeg);
        }

        /// <summary>
        /// Forwards to the OV_ProcessFrame export through the renamed declaration. diffnl passes
        /// through as an unsigned int.
        /// </summary>
        public int ProcessFrames(IntPtr ovHandle, uint diffnl)
        {
            return OV_ProcessFrames(ovHandle, diffnl);
        }

        /// <summary>
        /// This is the only forwarding method that catches exceptions. The bare catch turns any
        /// exception into -1, for example DllNotFoundException when the library cannot be loaded or
        /// EntryPointNotFoundException when the export is missing.
        /// </summary>
        public int VideoBufferFrameRequested(IntPtr ovHandle)
        {
            try
            {
                return OV_VideoBufferFrameRequested(ovHandle);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// StorageOpen and StorageClose take the same config by ref and no handle. Changes the
        /// native side makes to stconfig are copied back into the caller's variable.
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

        /// <summary>
        /// All three AddRule overloads return the native int unchanged, not an OV_STATUS like most
        /// rule calls.
        /// </summary>
        public int AddRule(IntPtr ovHandle, out OV_Rule pRule)
        {
            return OV_AddRule(ovHandle, out pRule);
        }

        public int AddRule(IntPtr ovHandle, IntPtr pRule)
        {
            return OV_AddRule(ovHandle, pRule);
        }

        public int AddRule(IntPtr ovHandle, string Name, int ovBool)
        {
            return OV_AddRule(ovHandle, Name, ovBool);
        }

        /// <summary>
        /// Like SetDefaultViewID, EnableRule has a by-value GUID overload and an address overload.
        /// </summary>
        public OV_STATUS EnableRule(IntPtr ovHandle, OV_GUID RuleID, int ovBool)
        {
            return OV_EnableRule(ovHandle, RuleID, ovBool);
        }

        public OV_STATUS EnableRule(IntPtr ovHandle, IntPtr RuleID, int ovBool)
        {
            return OV_EnableRule(ovHandle, RuleID, ovBool);
        }

        /// <summary>
        /// RuleID is an address of the rule's ID that the caller keeps valid for the call.
        /// </summary>
        public OV_STATUS DeleteRule(IntPtr ovHandle, IntPtr RuleID)
        {
            return OV_DeleteRule(ovHandle, RuleID);
        }

        public OV_STATUS DeleteAllRulesForView(IntPtr ovHandle, IntPtr pViewID)
        {
            return OV_DeleteAllRulesForView(ovHandle, pViewID);
        }

        /// <summary>
        /// The declaration binds to the native export OV_DeleteAllRuleFromSensor, spelled with a
        /// singular Rule, while this method's name is plural.
        /// </summary>
        public OV_STATUS DeleteAllRulesFromSensor(IntPtr ovHandle)
        {
            return OV_DeleteAllRuleFromSensor(ovHandle);
        }

        /// <summary>
        /// The size and the data are fetched by separate calls. GetForensicsData returns its struct
        /// through out rather than into a caller buffer.
        /// </summary>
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

        /// <summary>
        /// Like every Is method here, this returns the native int unconverted; no mapping to bool
        /// happens in the wrapper.
        /// </summary>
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

        /// <summary>
        /// HandleMessages, GenerateMessages and BufferMessages cover the message exchange.
        /// GenerateMessages writes into a caller send buffer, and BufferMessages takes a caller
        /// receive buffer, each with its own size.
        /// </summary>
        public OV_STATUS HandleMessages(IntPtr ovHandle)
        {
            return OV_HandleMessages(ovHandle);
        }

        public int GenerateMessages(IntPtr ovHandle, IntPtr pSendBuffer, uint sendBufferSize)
        {
            return OV_GenerateMessages(ovHandle, pSendBuffer, sendBufferSize);
        }

        /// <summary>
        /// GetTargetCount returns a plain int. It can be used to size the array whose first element
        /// is passed to GetAllTargetData.
        /// </summary>
        public int GetTargetCount(IntPtr ovHandle)
        {
            return OV_GetTargetCount(ovHandle);
        }

        /// <summary>
        /// The target is forwarded by ref, so maxTargets must not exceed the length of the array
        /// that starts at target.
        /// </summary>
        public int GetAllTargetData(IntPtr ovHandle, ref OV_Target target, int maxTargets)
        {
            return OV_GetAllTargetData(ovHandle, ref target, maxTargets);
        }

        public int GetEventOccurrenceCount(IntPtr ovHandle)
        {
            return OV_GetEventOccurrenceCount(ovHandle);
        }

        /// <summary>
        /// pEvocBuffer is caller-allocated unmanaged memory meant for maxEvocs event records.
        /// </summary>
        public int GetEventOccurrences(IntPtr ovHandle, IntPtr pEvocBuffer, int maxEvocs)
        {
            return OV_GetEventOccurrences(ovHandle, pEvocBuffer, maxEvocs);
        }

        public OV_STATUS GetLicenseType(IntPtr ovHandle, IntPtr pLicenseName, int bufferLength)
        {
            return OV_GetLicenseType(ovHandle, pLicenseName, bufferLength);
        }

        /// <summary>
        /// Releases the native state behind ovHandle through OV_Dispose. The wrapper holds no copy
        /// of the handle, so it has nothing of its own to clear.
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

        /// <summary>
        /// Both pRuleID and pRule are caller-owned unmanaged memory. GetRule fills pRule, and
        /// UpdateRule sends the rule at pRule back.
        /// </summary>
        public OV_STATUS GetRule(IntPtr ovHandle, IntPtr pRuleID, IntPtr pRule)
        {
            return OV_GetRule(ovHandle, pRuleID, pRule);
        }

        public OV_STATUS UpdateRule(IntPtr ovHandle, IntPtr pRule)
        {
            return OV_UpdateRule(ovHandle, pRule);
        }

        /// <summary>
        /// The allowed rule and filter types come back through out structs, so no buffer management
        /// is needed.
        /// </summary>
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

        /// <summary>
        /// SaveRules takes one rule's ID address, while SaveAllRules above takes only the handle.
        /// </summary>
        public OV_STATUS SaveRules(IntPtr ovHandle, IntPtr pRuleID)
        {
            return OV_SaveRules(ovHandle, pRuleID);
        }

        /// <summary>
        /// GetRuleCount and GetNumberOfRulesInSensor bind to two different exports, and both return
        /// the native int unchanged.
        /// </summary>
        public int GetRuleCount(IntPtr ovHandle)
        {
            return OV_GetRuleCount(ovHandle);
        }

        /// <summary>
        /// Allocates a fresh array of MaxRules default entries before the call, so the caller need
        /// not preallocate. The array keeps length MaxRules however many entries the native side
        /// writes. MaxRules of zero gives an empty array, and a negative value throws
        /// OverflowException before any native call.
        /// </summary>
        public int GetRulesForView(IntPtr ovHandle, OV_GUID ViewID, out OV_Rule[] RuleBuffer, int MaxRules)
        {
            RuleBuffer = new OV_Rule[MaxRules];
            return OV_GetRulesForView(ovHandle, ViewID, RuleBuffer, MaxRules);
        }

        /// <summary>
        /// The IntPtr overload leaves allocation to the caller. pRuleBuffer must have room for
        /// MaxRules rules in their unmanaged layout.
        /// </summary>
        public int GetRulesForView(IntPtr ovHandle, IntPtr ViewID, IntPtr pRuleBuffer, int MaxRules)
        {
            return OV_GetRulesForView(ovHandle, ViewID, pRuleBuffer, MaxRules);
        }

        /// <summary>
        /// Allocates in the same way as the GUID GetRulesForView overload, with the same behavior
        /// for zero and negative MaxRules.
        /// </summary>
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

        /// <summary>
        /// Takes no handle and returns the status. The ID itself is written wherever pLibId points.
        /// </summary>
        public OV_STATUS GetUniqueLibraryID(IntPtr pLibId)
        {
            return OV_GetUniqueLibraryID(pLibId);
        }

        /// <summary>
        /// parameterKey here is a raw uint. The keyed SetParameter and GetParameter below take the
        /// OV_PARAMETER_KEY enum instead.
        /// </summary>
        public OV_STATUS SetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer)
        {
            return OV_SetNumberedParameter(ovHandle, parameterKey, voidPointer);
        }

        public OV_STATUS GetNumberedParameter(IntPtr ovHandle, uint parameterKey, IntPtr voidPointer)
        {
            return OV_GetNumberedParameter(ovHandle, parameterKey, voidPointer);
        }

        /// <summary>
        /// targetId selects one target, and pTargetTrackingdata is a caller buffer that receives
        /// its data.
        /// </summary>
        public OV_STATUS GetTargetDataForId(IntPtr ovHandle, uint targetId, IntPtr pTargetTrackingdata)
        {
            return OV_GetTargetDataForId(ovHandle, targetId, pTargetTrackingdata);
        }

        /// <summary>
        /// The snapshot calls by ID and latest take int buffer sizes, while GetViewSnapshot and
        /// GetDaytimeReferenceSnapshot take uint.
        /// </summary>
        public int GetSnapshotByID(IntPtr ovHandle, IntPtr pSnapshotId, IntPtr pSnapshotBuffer, int SnapshotBufferSize)
        {
            return OV_GetSnapshotByID(ovHandle, pSnapshotId, pSnapshotBuffer, SnapshotBufferSize);
        }

        public int GetLatestSnapshot(IntPtr ovHandle, IntPtr pSnapshotBuffer, int snapshotBufferSize)
        {
            return OV_GetLatestSnapshot(ovHandle, pSnapshotBuffer, snapshotBufferSize);
        }

        /// <summary>
        /// Calibrate and Enable take the same sample buffer and count.
        /// </summary>
        public OV_STATUS CalibratePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples)
        {
            return OV_CalibratePeopleOnlyTracker(ovHandle, pCalibrationSamples, numSamples);
        }

        public OV_STATUS EnablePeopleOnlyTracker(IntPtr ovHandle, IntPtr pCalibrationSamples, uint numSamples)
        {
            return OV_EnablePeopleOnlyTracker(ovHandle, pCalibrationSamples, numSamples);
        }

        /// <summary>
        /// The method name is singular, but it binds to the native OV_SetDefaultParameters.
        /// </summary>
        public OV_STATUS SetDefaultParameter(IntPtr ovHandle)
        {
            return OV_SetDefaultParameters(ovHandle);
        }

        public OV_STATUS SaveParameters(IntPtr ovHandle)
        {
            return OV_SaveParameters(ovHandle);
        }

        /// <summary>
        /// day and MillisOfDay pass through unchecked; any range limits are left to the native
        /// side.
        /// </summary>
        public OV_STATUS SetScheduleTime(IntPtr ovHandle, OV_DAY_OF_WEEK day, uint MillisOfDay)
        {
            return OV_SetScheduleTime(ovHandle, day, MillisOfDay);
        }

        public OV_STATUS SetFrameStabilization(IntPtr ovHandle, int ovBool)
        {
            return OV_SetFrameStabilization(ovHandle, ovBool);
        }

        /// <summary>
        /// Despite the Disable name, the call forwards the caller's int unchanged, exactly like the
        /// other flag setters.
        /// </summary>
        public OV_STATUS DisablePeopleOnlyTracker(IntPtr ovHandle, int ovBool)
        {
            return OV_DisablePeopleOnlyTracker(ovHandle, ovBool);
        }

        /// <summary>
        /// The two reset calls, this one and ResetEventsReturnedCount, take only the handle and
        /// return OV_STATUS.
        /// </summary>
        public OV_STATUS ResetTargetsReturnedCount(IntPtr ovHandle)
        {
            return OV_ResetTargetsReturnedCount(ovHandle);
        }

        /// <summary>
        /// pView and pSnapshotBuffer are both caller-owned memory, and sizeOfBuffer is the buffer's
        /// capacity.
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

        /// <summary>
        /// pView receives the view selected by the ID at pViewID. Both point to memory the caller
        /// allocates.
        /// </summary>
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

        /// <summary>
        /// The day/night state comes back through out as an enum value, alongside the status.
        /// </summary>
        public OV_STATUS GetDayNightState(IntPtr ovHandle, out OV_DAY_NIGHT_STATE DayNightState)
        {
            return OV_GetDayNightState(ovHandle, out DayNightState);
        }

        public OV_STATUS GetSliderDescription(IntPtr ovHandle, OV_SLIDER_TYPE sliderType, IntPtr pSlider)
        {
            return OV_GetSliderDescription(ovHandle, sliderType, pSlider);
        }

        /// <summary>
        /// Returns an int from the native side rather than OV_STATUS.
        /// </summary>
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
        /// voidPointer must point to memory sized for the value that parameterKey selects. The
        /// caller allocates it and frees it afterwards.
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
