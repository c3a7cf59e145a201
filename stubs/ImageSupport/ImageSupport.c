/* Stand-in for ImageSupport.dll, the native video-analytics library that 003's
 * DecryptedOvDllWrapper binds to (UnEncryptedOvDllWrapper loads the same library, and the storage
 * calls, under other names); it is not rebuilt here. It has no analytics engine: it exports
 * every call the two wrappers declare, lists no memory to reserve, opens no storage, refuses to
 * create an engine (Initialize returns no handle, whatever the licence key) and answers every
 * call on a missing handle with OV_STATUS_FAIL, or with 0 where the call answers a count, a
 * size, a flag or a view state (no events, no targets, no rules, no views, not set,
 * OV_INVALID_VIEW). It writes nothing into the caller's buffers. Built into the test output by
 * tests/SolneDor.Tests.csproj. */
#include <stddef.h>

#define OV_STATUS_FAIL 1

/* The arguments (some structs passed by value) are not read, so no parameters are declared. */
#define FAILS(name) int name() { return OV_STATUS_FAIL; }
#define NOTHING(name) int name() { return 0; }

static const unsigned char version[4] = { 0, 0, 0, 0 };

void ImageSupportSetup(unsigned char *appData) { (void)appData; }

const unsigned char *OV_GetLibraryVersion(void) { return version; }

/* OVWrapper expects a working memory and a storage area. */
int OV_GetMemoryResourceCount(void) { return 2; }

/* The configuration is passed by value and the list pointer after it; no resource is listed. */
int OV_GetMemoryResourceList() { return 0; }

int OVR_StorageOpen(void *storageConfig) { (void)storageConfig; return -1; }
int OVR_StorageClose(void *storageConfig) { (void)storageConfig; return -1; }

void *OV_Initialize() { return NULL; }

/* Calls that answer a status. */
FAILS(OV_SetHeap) FAILS(OV_SetInputs) FAILS(OV_ProcessFrame) FAILS(OV_SetConnected)
FAILS(OV_SetGenerateDefaultView) FAILS(OV_CalibratePeopleOnlyTracker)
FAILS(OV_EnablePeopleOnlyTracker) FAILS(OV_DisablePeopleOnlyTracker) FAILS(OV_GetUniqueLibraryID)
FAILS(OV_GetDayNightState) FAILS(OV_GetLicenseType) FAILS(OV_Dispose) FAILS(OV_FactoryReset)
FAILS(OV_SetAlertStreaming) FAILS(OV_SetFrameStabilization) FAILS(OV_SetStorageAccess)
FAILS(OV_SetForensicsStreaming) FAILS(OV_AddRule) FAILS(OV_SetScheduleTime) FAILS(OV_EnableRule)
FAILS(OV_GetAllAllowedRuleTypes) FAILS(OV_DeleteRule) FAILS(OV_DeleteAllRulesForView)
FAILS(OV_DeleteAllRuleFromSensor) FAILS(OV_GetRule) FAILS(OV_UpdateRule)
FAILS(OV_GetAllAllowedFilterTypes) FAILS(OV_SaveAllRules) FAILS(OV_SetRuleScheduleActivation)
FAILS(OV_SaveRules) FAILS(OV_HandleMessages) FAILS(OV_BufferMessages)
FAILS(OV_ResetTargetsReturnedCount) FAILS(OV_GetTargetDataForId) FAILS(OV_ResetEventsReturnedCount)
FAILS(OV_GetViewID) FAILS(OV_AddView) FAILS(OV_ForceView) FAILS(OV_DeleteView) FAILS(OV_UpdateView)
FAILS(OV_SetDefaultViewID) FAILS(OV_SaveAllViews) FAILS(OV_GetDaytimeReferenceSnapshot)
FAILS(OV_SaveView) FAILS(OV_GetView) FAILS(OV_SetDefaultParameter) FAILS(OV_SetDefaultParameters)
FAILS(OV_SaveParameters) FAILS(OV_SetNumberedParameter) FAILS(OV_GetNumberedParameter)
FAILS(OV_SetParameter) FAILS(OV_GetParameter) FAILS(OV_GetSliderDescription)
FAILS(OV_GetSliderPosition) FAILS(OV_SetSliderPosition)

/* Calls that answer a count, a size, a flag or a view state. */
NOTHING(OV_GetHeapSize) NOTHING(OV_VideoBufferFrameRequested) NOTHING(OV_GetRuleCount)
NOTHING(OV_GetRulesForView) NOTHING(OV_GetAllRulesForSensor) NOTHING(OV_GetNumberOfRulesInView)
NOTHING(OV_GetNumberOfRulesInSensor) NOTHING(OV_GetRules) NOTHING(OV_GetForensicsDataSize)
NOTHING(OV_GetForensicsData) NOTHING(OV_IsForensicsStreamingEnabled) NOTHING(OV_IsSensorActivated)
NOTHING(OV_IsMetadataOutputAllowed) NOTHING(OV_IsMultiViewAllowed)
NOTHING(OV_IsFrameStabilizationEnabled) NOTHING(OV_IsConnected) NOTHING(OV_IsAlertStreamingEnabled)
NOTHING(OV_IsSensorCalibrated) NOTHING(OV_IsPeopleOnlyTrackerAllowed) NOTHING(OV_IsCountingSensor)
NOTHING(OV_GenerateMessages) NOTHING(OV_GetTargetCount) NOTHING(OV_GetAllTargetData)
NOTHING(OV_GetEventOccurrenceCount) NOTHING(OV_GetEventOccurrences) NOTHING(OV_GetViewState)
NOTHING(OV_GetAllViews) NOTHING(OV_GetViewSnapshot) NOTHING(OV_GetSnapshotByID)
NOTHING(OV_GetLatestSnapshot) NOTHING(OV_GetAllSliderDescriptions)
