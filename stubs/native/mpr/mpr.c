/*
 * Stand-in for the Mpr.dll functions Landero.Network calls (WNetOpenEnumA, WNetEnumResourceA,
 * WNetCloseEnum) under Mono on Linux; mapped by the dllmap config shipped beside Landero.Network.
 * There is no Windows network neighbourhood (domains, computers, shared folders) here: an
 * enumeration opens, and its first read answers that there are no more items, so the lists of
 * マイネットワーク are empty.
 * Built by the build (Directory.Build.targets, <NativeStub Include="mpr" />):
 *   gcc -shared -fPIC -O2 -o libmpr.so mpr.c
 */
#include <stdint.h>
#include <stdlib.h>

#define NO_ERROR 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NO_MORE_ITEMS 259

/* An open enumeration; it never holds items. */
typedef struct {
	uint32_t scope, type, usage;
} Enumeration;

int32_t WNetOpenEnumA(uint32_t scope, uint32_t type, uint32_t usage, void *resource, void **handle)
{
	Enumeration *e;
	(void) resource;
	if (handle == NULL)
		return ERROR_INVALID_PARAMETER;
	e = malloc(sizeof *e);
	if (e == NULL)
		return ERROR_NOT_ENOUGH_MEMORY;
	e->scope = scope;
	e->type = type;
	e->usage = usage;
	*handle = e;
	return NO_ERROR;
}

int32_t WNetEnumResourceA(void *handle, uint32_t *count, void *buffer, uint32_t *size)
{
	(void) buffer;
	(void) size;
	if (handle == NULL)
		return ERROR_INVALID_HANDLE;
	if (count != NULL)
		*count = 0;
	return ERROR_NO_MORE_ITEMS;
}

int32_t WNetCloseEnum(void *handle)
{
	if (handle == NULL)
		return ERROR_INVALID_HANDLE;
	free(handle);
	return NO_ERROR;
}
