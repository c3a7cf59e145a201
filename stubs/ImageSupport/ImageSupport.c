/* Stand-in for ImageSupport.dll, the native video-analytics library that 003's
 * DecryptedOvDllWrapper binds to (UnEncryptedOvDllWrapper loads the same library, and the storage
 * calls, under other names); it is not rebuilt here. It has no analytics engine: it exports
 * the calls OVWrapper.InitMemory and dispose make, lists no memory to reserve, opens no storage,
 * refuses to create an engine (Initialize returns no handle, whatever the licence key) and
 * answers every call on a missing handle with OV_STATUS_FAIL. Built into the test output by
 * tests/SolneDor.Tests.csproj. */
#include <stddef.h>

#define OV_STATUS_FAIL 1

static const unsigned char version[4] = { 0, 0, 0, 0 };

void ImageSupportSetup(unsigned char *appData) { (void)appData; }

const unsigned char *OV_GetLibraryVersion(void) { return version; }

/* OVWrapper expects a working memory and a storage area. */
int OV_GetMemoryResourceCount(void) { return 2; }

/* The configuration is passed by value and the list pointer after it; no resource is listed. */
int OV_GetMemoryResourceList() { return 0; }

int OVR_StorageOpen(void *storageConfig) { (void)storageConfig; return -1; }

void *OV_Initialize() { return NULL; }

int OV_SetStorageAccess(void *handle, int storageType, int allowed) { return OV_STATUS_FAIL; }
int OV_SetForensicsStreaming(void *handle, int enabled) { return OV_STATUS_FAIL; }
int OV_SetGenerateDefaultView(void *handle, int enabled) { return OV_STATUS_FAIL; }
int OV_SetConnected(void *handle, int connected) { return OV_STATUS_FAIL; }
int OV_SetAlertStreaming(void *handle, int enabled) { return OV_STATUS_FAIL; }
int OV_IsConnected(void *handle) { return 0; }
int OV_Dispose(void *handle) { return OV_STATUS_FAIL; }
