/*
 * Stand-in for kernel32.dll's module functions LoadLibrary, GetProcAddress and FreeLibrary under
 * Mono on Linux; mapped by the dllmap configs shipped beside the assemblies that call them
 * (Landero.PCSC loads winscard's exported data g_rgSCardT1Pci through them; Landero.Core and
 * Landero.File load archiver DLLs).
 * A Windows DLL name ("Winscard.dll", "winscard") is looked for as the stand-in the build puts
 * beside this library, lib<name in lower case, without .dll>.so; failing that the name is handed
 * to dlopen as it is. No such library: LoadLibrary answers NULL, as Windows does.
 * Built by the build (Directory.Build.targets, <NativeStub Include="kernel32" />) together with
 * the other files of this folder into libkernel32.so.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <limits.h>
#include <stdio.h>
#include <string.h>

/* "<folder of libkernel32.so>/lib<base name in lower case, without .dll>.so" */
static int stand_in_path(const char *name, char *path, size_t size)
{
	Dl_info self;
	const char *base = strrchr(name, '/');
	const char *back = strrchr(name, '\\');
	char lower[256];
	size_t length, i;
	const char *slash;
	if (back != NULL && (base == NULL || back > base))
		base = back;
	base = base != NULL ? base + 1 : name;
	length = strlen(base);
	if (length > 4 && strcasecmp(base + length - 4, ".dll") == 0)
		length -= 4;
	if (length == 0 || length >= sizeof(lower))
		return 0;
	for (i = 0; i < length; i++)
		lower[i] = (char)tolower((unsigned char)base[i]);
	lower[length] = '\0';
	if (dladdr((void *)stand_in_path, &self) == 0 || self.dli_fname == NULL)
		return 0;
	slash = strrchr(self.dli_fname, '/');
	if (slash == NULL)
		return snprintf(path, size, "lib%s.so", lower) < (int)size;
	return snprintf(path, size, "%.*s/lib%s.so", (int)(slash - self.dli_fname), self.dli_fname, lower) < (int)size;
}

void *LoadLibrary(const char *name)
{
	char path[PATH_MAX];
	void *module = NULL;
	if (name == NULL)
		return NULL;
	if (stand_in_path(name, path, sizeof(path)))
		module = dlopen(path, RTLD_NOW);
	if (module == NULL)
		module = dlopen(name, RTLD_NOW);
	return module;
}

void *GetProcAddress(void *module, const char *name)
{
	if (module == NULL || name == NULL)
		return NULL;
	return dlsym(module, name);
}

int FreeLibrary(void *module)
{
	return module != NULL && dlclose(module) == 0;
}
