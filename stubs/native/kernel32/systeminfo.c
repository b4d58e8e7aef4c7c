/*
 * Stand-in for the kernel32.dll functions Landero.SystemInfo calls (GlobalMemoryStatus,
 * GlobalMemoryStatusEx, GetVersionExA, GetProductInfo) under Mono on Linux.
 * The answers are this machine's, read from Linux:
 *   memory        /proc/meminfo: physical = MemTotal / MemAvailable; the page file (Windows'
 *                 commit limit) = MemTotal + SwapTotal / MemAvailable + SwapFree; virtual = the
 *                 process's address space (its top mapping rounded up to a power of two) and
 *                 what /proc/self/status VmSize leaves of it. GlobalMemoryStatus's 32-bit
 *                 fields hold at most 0xFFFFFFFF, as on Windows.
 *   version       uname: release "6.1.0-18-amd64" gives 6, 1, build 0; the platform id is 4,
 *                 the value .NET gives Unix (PlatformID.Unix), since it is neither Windows 9x (1)
 *                 nor NT (2); no service pack.
 *   product info  not a Windows product: GetProductInfo fails and answers 0 (undefined).
 * Built by the build (Directory.Build.targets, <NativeStub Include="kernel32" />) together with
 * the other files of this folder into libkernel32.so.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/utsname.h>

typedef struct {
	uint32_t dwLength, dwMemoryLoad;
	uint32_t dwTotalPhys, dwAvailPhys, dwTotalPageFile, dwAvailPageFile, dwTotalVirtual, dwAvailVirtual;
} MEMORYSTATUS;

typedef struct {
	uint32_t dwLength, dwMemoryLoad;
	uint64_t ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile, ullTotalVirtual, ullAvailVirtual;
	uint64_t ullAvailExtendedVirtual;
} MEMORYSTATUSEX;

typedef struct {
	uint32_t dwOSVersionInfoSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformId;
	char szCSDVersion[128];
	uint16_t wServicePackMajor, wServicePackMinor, wSuiteMask;
	uint8_t wProductType, wReserved;
} OSVERSIONINFOEXA;

#define OSVERSIONINFOA_SIZE 148

/* The value in kB of "<key>:" in a /proc file, in bytes; 0 when absent. */
static uint64_t proc_value(const char *file, const char *key)
{
	FILE *f = fopen(file, "r");
	char line[256];
	size_t length = strlen(key);
	uint64_t value = 0;
	if (f == NULL)
		return 0;
	while (fgets(line, sizeof(line), f) != NULL) {
		if (strncmp(line, key, length) == 0 && line[length] == ':') {
			value = strtoull(line + length + 1, NULL, 10) * 1024;
			break;
		}
	}
	fclose(f);
	return value;
}

/* The size of the user address space: the end of the top mapping rounded up to a power of two. */
static uint64_t address_space(void)
{
	FILE *f = fopen("/proc/self/maps", "r");
	char line[512];
	uint64_t top = 0, size = 1;
	if (f == NULL)
		return 0;
	while (fgets(line, sizeof(line), f) != NULL) {
		unsigned long long start, end;
		if (sscanf(line, "%llx-%llx", &start, &end) == 2 && strstr(line, "[vsyscall]") == NULL && end > top)
			top = end;
	}
	fclose(f);
	while (size != 0 && size < top)
		size <<= 1;
	return size != 0 ? size : top;
}

static void memory_status(MEMORYSTATUSEX *status)
{
	uint64_t total = proc_value("/proc/meminfo", "MemTotal");
	uint64_t available = proc_value("/proc/meminfo", "MemAvailable");
	uint64_t used;
	if (available == 0)
		available = proc_value("/proc/meminfo", "MemFree") + proc_value("/proc/meminfo", "Buffers")
			+ proc_value("/proc/meminfo", "Cached");
	status->ullTotalPhys = total;
	status->ullAvailPhys = available;
	status->dwMemoryLoad = total > 0 ? (uint32_t)((total - available) * 100 / total) : 0;
	status->ullTotalPageFile = total + proc_value("/proc/meminfo", "SwapTotal");
	status->ullAvailPageFile = available + proc_value("/proc/meminfo", "SwapFree");
	status->ullTotalVirtual = address_space();
	used = proc_value("/proc/self/status", "VmSize");
	status->ullAvailVirtual = status->ullTotalVirtual > used ? status->ullTotalVirtual - used : 0;
	status->ullAvailExtendedVirtual = 0;
}

int32_t GlobalMemoryStatusEx(MEMORYSTATUSEX *buffer)
{
	if (buffer == NULL || buffer->dwLength != sizeof(MEMORYSTATUSEX))
		return 0;
	memory_status(buffer);
	return 1;
}

static uint32_t clamp32(uint64_t value)
{
	return value > 0xFFFFFFFFu ? 0xFFFFFFFFu : (uint32_t)value;
}

void GlobalMemoryStatus(MEMORYSTATUS *buffer)
{
	MEMORYSTATUSEX status;
	if (buffer == NULL)
		return;
	memory_status(&status);
	buffer->dwLength = sizeof(MEMORYSTATUS);
	buffer->dwMemoryLoad = status.dwMemoryLoad;
	buffer->dwTotalPhys = clamp32(status.ullTotalPhys);
	buffer->dwAvailPhys = clamp32(status.ullAvailPhys);
	buffer->dwTotalPageFile = clamp32(status.ullTotalPageFile);
	buffer->dwAvailPageFile = clamp32(status.ullAvailPageFile);
	buffer->dwTotalVirtual = clamp32(status.ullTotalVirtual);
	buffer->dwAvailVirtual = clamp32(status.ullAvailVirtual);
}

int32_t GetVersionExA(OSVERSIONINFOEXA *info)
{
	struct utsname name;
	unsigned int major = 0, minor = 0, build = 0;
	if (info == NULL || (info->dwOSVersionInfoSize != OSVERSIONINFOA_SIZE && info->dwOSVersionInfoSize != sizeof(OSVERSIONINFOEXA)))
		return 0;
	if (uname(&name) == 0)
		sscanf(name.release, "%u.%u.%u", &major, &minor, &build);
	info->dwMajorVersion = major;
	info->dwMinorVersion = minor;
	info->dwBuildNumber = build;
	info->dwPlatformId = 4;
	memset(info->szCSDVersion, 0, sizeof(info->szCSDVersion));
	if (info->dwOSVersionInfoSize == sizeof(OSVERSIONINFOEXA)) {
		info->wServicePackMajor = info->wServicePackMinor = info->wSuiteMask = 0;
		info->wProductType = info->wReserved = 0;
	}
	return 1;
}

int32_t GetProductInfo(uint32_t major, uint32_t minor, uint32_t servicePackMajor, uint32_t servicePackMinor, uint32_t *productType)
{
	if (productType != NULL)
		*productType = 0;
	return 0;
}
