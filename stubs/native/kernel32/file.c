/*
 * Stand-in for the kernel32.dll functions Landero.File calls besides the module functions
 * (library.c): DosDateTimeToFileTime (archive entry dates) and GetVolumeInformation (a drive's
 * serial number), under Mono on Linux.
 * The answers are this machine's, read from Linux:
 *   DosDateTimeToFileTime   the packed MS-DOS date and time as a FILETIME (100 ns since
 *                           1601-01-01), with no time zone applied, as on Windows; FALSE for a
 *                           month, day, hour, minute or second out of range.
 *   GetVolumeInformation    for a mount point (DriveInfo.Name on Mono): statvfs gives the serial
 *                           number (the file system id folded to 32 bits) and the longest name;
 *                           /proc/self/mounts the file system type; /dev/disk/by-label the volume
 *                           label, empty when the device has none. FALSE for a path that is not
 *                           there. Names are UTF-8, as Mono marshals strings on Linux.
 * Built by the build (Directory.Build.targets, <NativeStub Include="kernel32" />) together with
 * the other files of this folder into libkernel32.so.
 */
#include <dirent.h>
#include <limits.h>
#include <mntent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/statvfs.h>

#define FILE_CASE_SENSITIVE_SEARCH 0x1
#define FILE_CASE_PRESERVED_NAMES 0x2

/* Days from 1601-01-01 to the given date of the proleptic Gregorian calendar. */
static int64_t days_since_1601(int year, int month, int day)
{
	int64_t y = year - (month <= 2);
	int64_t era = (y >= 0 ? y : y - 399) / 400;
	int64_t yoe = y - era * 400;
	int64_t doy = (153 * (month + (month > 2 ? -3 : 9)) + 2) / 5 + day - 1;
	int64_t doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
	return era * 146097 + doe - 719468 + 134774; /* 719468: 0000-03-01 to 1970; 134774: 1601 to 1970 */
}

int32_t DosDateTimeToFileTime(uint16_t date, uint16_t time, uint64_t *fileTime)
{
	int year = (date >> 9) + 1980, month = (date >> 5) & 0xF, day = date & 0x1F;
	int hour = time >> 11, minute = (time >> 5) & 0x3F, second = (time & 0x1F) * 2;
	if (fileTime == NULL || month < 1 || month > 12 || day < 1 || hour > 23 || minute > 59 || second > 59)
		return 0;
	*fileTime = (uint64_t)((days_since_1601(year, month, day) * 86400 + hour * 3600 + minute * 60 + second) * 10000000LL);
	return 1;
}

static void copy_out(char *buffer, uint32_t size, const char *text)
{
	if (buffer != NULL && size > 0)
		snprintf(buffer, size, "%s", text);
}

/* The label of the device mounted there: the /dev/disk/by-label link that leads to it. */
static void volume_label(const char *device, char *label, size_t size)
{
	char wanted[PATH_MAX], found[PATH_MAX], link[PATH_MAX];
	DIR *dir;
	struct dirent *entry;
	label[0] = '\0';
	if (realpath(device, wanted) == NULL || (dir = opendir("/dev/disk/by-label")) == NULL)
		return;
	while ((entry = readdir(dir)) != NULL) {
		snprintf(link, sizeof(link), "/dev/disk/by-label/%s", entry->d_name);
		if (entry->d_name[0] != '.' && realpath(link, found) != NULL && strcmp(found, wanted) == 0) {
			/* udev writes some characters of a label as \xHH */
			const char *from = entry->d_name;
			size_t n = 0;
			while (*from != '\0' && n + 1 < size) {
				unsigned int byte;
				if (from[0] == '\\' && from[1] == 'x' && sscanf(from + 2, "%2x", &byte) == 1) {
					label[n++] = (char)byte;
					from += 4;
				} else {
					label[n++] = *from++;
				}
			}
			label[n] = '\0';
			break;
		}
	}
	closedir(dir);
}

/* The file system type and device of the mount point that holds root (the last one mounted there). */
static void mount_of(const char *root, char *type, size_t typeSize, char *device, size_t deviceSize)
{
	char path[PATH_MAX];
	size_t best = 0;
	FILE *mounts;
	struct mntent *entry;
	type[0] = device[0] = '\0';
	if (realpath(root, path) == NULL || (mounts = setmntent("/proc/self/mounts", "r")) == NULL)
		return;
	while ((entry = getmntent(mounts)) != NULL) {
		size_t length = strlen(entry->mnt_dir);
		int inside = strncmp(path, entry->mnt_dir, length) == 0
			&& (path[length] == '\0' || path[length] == '/' || strcmp(entry->mnt_dir, "/") == 0);
		if (inside && length >= best) {
			best = length;
			snprintf(type, typeSize, "%s", entry->mnt_type);
			snprintf(device, deviceSize, "%s", entry->mnt_fsname);
		}
	}
	endmntent(mounts);
}

/* Declared returning long by its caller, so the whole 64-bit register is set. */
int64_t GetVolumeInformation(const char *root, char *volumeName, uint32_t volumeNameSize,
	uint32_t *serialNumber, uint32_t *maximumComponentLength, uint32_t *fileSystemFlags,
	char *fileSystemName, uint32_t fileSystemNameSize)
{
	struct statvfs info;
	char type[256], device[PATH_MAX], label[256];
	uint64_t id;
	if (root == NULL || statvfs(root, &info) != 0)
		return 0;
	id = (uint64_t)info.f_fsid;
	if (serialNumber != NULL)
		*serialNumber = (uint32_t)(id ^ (id >> 32));
	if (maximumComponentLength != NULL)
		*maximumComponentLength = (uint32_t)info.f_namemax;
	if (fileSystemFlags != NULL)
		*fileSystemFlags = FILE_CASE_SENSITIVE_SEARCH | FILE_CASE_PRESERVED_NAMES;
	mount_of(root, type, sizeof(type), device, sizeof(device));
	volume_label(device, label, sizeof(label));
	copy_out(volumeName, volumeNameSize, label);
	copy_out(fileSystemName, fileSystemNameSize, type);
	return 1;
}
