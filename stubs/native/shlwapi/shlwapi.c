/*
 * Stand-in for shlwapi.dll's StrFormatByteSize (also exported as StrFormatByteSizeW) under Mono on
 * Linux; mapped by the dllmap config shipped beside Landero.File, whose ドライブ情報 formats drive
 * sizes with it.
 * As on a Japanese Windows: below 1024 the number of bytes ("532 バイト"); above, the size in the
 * largest unit of 1024 it reaches (KB, MB, GB, TB, PB, EB) cut (not rounded) to three significant
 * digits: 1340 -> "1.30 KB", 23506 -> "22.9 KB", 2400016 -> "2.28 MB". The text is UTF-8, as Mono
 * marshals strings on Linux; it answers the buffer, as Windows does.
 * Built by the build (Directory.Build.targets, <NativeStub Include="shlwapi" />):
 *   gcc -shared -fPIC -O2 -o libshlwapi.so shlwapi.c
 */
#include <stdint.h>
#include <stdio.h>

/* Declared returning long by its caller (Windows answers the buffer's address). */
int64_t StrFormatByteSize(int64_t size, char *buffer, int32_t bufferSize)
{
	static const char *units[] = { "KB", "MB", "GB", "TB", "PB", "EB" };
	int unit = 0;
	unsigned shift = 10;
	uint64_t whole, rest;
	int hundredths;
	if (buffer == NULL || bufferSize <= 0)
		return 0;
	if (size < 1024) {
		snprintf(buffer, (size_t)bufferSize, "%lld バイト", (long long)size);
		return (int64_t)(intptr_t)buffer;
	}
	while (unit < 5 && ((uint64_t)size >> (shift + 10)) != 0) {
		unit++;
		shift += 10;
	}
	whole = (uint64_t)size >> shift;
	rest = (uint64_t)size - (whole << shift);
	hundredths = (int)((double)rest * 100.0 / (double)(1ULL << shift));
	if (hundredths > 99)
		hundredths = 99;
	if (whole < 10)
		snprintf(buffer, (size_t)bufferSize, "%llu.%02d %s", (unsigned long long)whole, hundredths, units[unit]);
	else if (whole < 100)
		snprintf(buffer, (size_t)bufferSize, "%llu.%d %s", (unsigned long long)whole, hundredths / 10, units[unit]);
	else
		snprintf(buffer, (size_t)bufferSize, "%llu %s", (unsigned long long)whole, units[unit]);
	return (int64_t)(intptr_t)buffer;
}

int64_t StrFormatByteSizeW(int64_t size, char *buffer, int32_t bufferSize)
{
	return StrFormatByteSize(size, buffer, bufferSize);
}
