/*
 * Stand-in for shell32.dll's icon functions under Mono on Linux: ExtractIconEx and SHGetFileInfo
 * (SHGFI_ICON), called by Landero.PGraphics (アイコン画像). Built with the other files of this
 * folder into libshell32.so.
 *
 * An icon handle is what Mono's System.Drawing takes for one: a libgdiplus bitmap (Icon.FromHandle
 * and Bitmap.GetHicon work on GpBitmap pointers there), so the icons are made through libgdiplus,
 * which Mono has loaded. A large icon is 32x32 and a small one 16x16, as Windows' default metrics.
 *
 * ExtractIconEx reads the icons of a .ico file (index 0 only) or the RT_GROUP_ICON resources of a
 * Windows executable or DLL (index n is the n-th group in resource order; a negative index is the
 * resource id -index). Of each icon it takes the image closest to the size asked for (the same
 * size with the most colours, else the next larger, else the largest) and answers 1, or 0 when the
 * file holds no such icon.
 * SHGetFileInfo answers the icon the desktop shows for the file: the file's own icon (a .ico file,
 * the first icon of an executable), else the icon of its MIME type in the freedesktop.org icon
 * theme (/usr/share/mime globs2 and generic-icons; themes Adwaita and hicolor), a folder's icon
 * for a folder. It answers 0 when the file does not exist or no icon is found.
 * Paths are read as Windows writes them: '\' separates, a leading drive letter "C:" is dropped.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <fnmatch.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define SHGFI_SMALLICON 0x0001
#define SHGFI_ICON 0x0100
#define RT_ICON 3
#define RT_GROUP_ICON 14
#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A
#define GDIPLUS_NOT_INITIALIZED 18

/* The caller's struct (アイコン画像.ShellFileInfo); only the icon handle is answered. */
typedef struct {
	void *hIcon;
	intptr_t iIcon;
	uint32_t dwAttributes;
} SHFILEINFO_HEAD;

typedef struct {
	uint32_t version;
	void *debugEventCallback;
	int32_t suppressBackgroundThread;
	int32_t suppressExternalCodecs;
} GDIPLUS_STARTUP_INPUT;

static struct {
	int loaded;
	int (*startup)(uintptr_t *, const GDIPLUS_STARTUP_INPUT *, void *);
	int (*fromFile)(const uint16_t *, void **);
	int (*fromScan0)(int, int, int, int, void *, void **);
	int (*graphics)(void *, void **);
	int (*drawRect)(void *, void *, int, int, int, int);
	int (*deleteGraphics)(void *);
	int (*dispose)(void *);
} gdip;

static int load_gdiplus(void)
{
	if (gdip.loaded)
		return gdip.loaded > 0;
	void *lib = dlopen("libgdiplus.so.0", RTLD_NOW);
	if (lib == NULL)
		lib = dlopen("libgdiplus.so", RTLD_NOW);
	gdip.loaded = -1;
	if (lib == NULL)
		return 0;
	gdip.startup = dlsym(lib, "GdiplusStartup");
	gdip.fromFile = dlsym(lib, "GdipCreateBitmapFromFile");
	gdip.fromScan0 = dlsym(lib, "GdipCreateBitmapFromScan0");
	gdip.graphics = dlsym(lib, "GdipGetImageGraphicsContext");
	gdip.drawRect = dlsym(lib, "GdipDrawImageRectI");
	gdip.deleteGraphics = dlsym(lib, "GdipDeleteGraphics");
	gdip.dispose = dlsym(lib, "GdipDisposeImage");
	if (!gdip.startup || !gdip.fromFile || !gdip.fromScan0 || !gdip.graphics || !gdip.drawRect
		|| !gdip.deleteGraphics || !gdip.dispose)
		return 0;
	gdip.loaded = 1;
	return 1;
}

/* A size x size ARGB bitmap; starts GDI+ if nobody has yet. */
static void *new_bitmap(int size)
{
	void *bitmap = NULL;
	int status = gdip.fromScan0(size, size, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap);
	if (status == GDIPLUS_NOT_INITIALIZED) {
		uintptr_t token;
		GDIPLUS_STARTUP_INPUT input = { 1, NULL, 0, 0 };
		gdip.startup(&token, &input, NULL);
		status = gdip.fromScan0(size, size, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap);
	}
	return status == 0 ? bitmap : NULL;
}

/* The image file at path, drawn into a new size x size bitmap: the icon handle. */
static void *load_icon(const char *path, int size)
{
	if (!load_gdiplus())
		return NULL;
	void *icon = new_bitmap(size);
	if (icon == NULL)
		return NULL;
	uint16_t wide[4096];
	size_t n = 0;
	for (const unsigned char *p = (const unsigned char *)path; *p && n < 4095; n++) {
		/* UTF-8 to UTF-16 (paths outside the BMP are not expected here). */
		if (*p < 0x80)
			wide[n] = *p++;
		else if ((*p & 0xE0) == 0xC0 && p[1])
			wide[n] = ((p[0] & 0x1F) << 6) | (p[1] & 0x3F), p += 2;
		else if (p[1] && p[2])
			wide[n] = ((p[0] & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F), p += 3;
		else
			break;
	}
	wide[n] = 0;
	void *image = NULL, *graphics = NULL;
	if (gdip.fromFile(wide, &image) != 0 || gdip.graphics(icon, &graphics) != 0) {
		if (image)
			gdip.dispose(image);
		gdip.dispose(icon);
		return NULL;
	}
	gdip.drawRect(graphics, image, 0, 0, size, size);
	gdip.deleteGraphics(graphics);
	gdip.dispose(image);
	return icon;
}

static unsigned char *read_file(const char *path, size_t *length)
{
	FILE *f = fopen(path, "rb");
	if (f == NULL)
		return NULL;
	fseek(f, 0, SEEK_END);
	long size = ftell(f);
	fseek(f, 0, SEEK_SET);
	unsigned char *data = size > 0 ? malloc(size) : NULL;
	if (data != NULL && fread(data, 1, size, f) != (size_t)size) {
		free(data);
		data = NULL;
	}
	fclose(f);
	*length = data ? (size_t)size : 0;
	return data;
}

static uint16_t u16(const unsigned char *p) { return p[0] | p[1] << 8; }
static uint32_t u32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

/* Picks of `count` directory entries (width byte at width[i * stride], bit count at
 * bits[i * stride]) the one for size. */
static int best_entry(const unsigned char *width, const unsigned char *bits, int stride, int count, int size)
{
	int best = -1, bestWidth = 0, bestBits = 0;
	for (int i = 0; i < count; i++) {
		int w = width[i * stride] ? width[i * stride] : 256;
		int b = u16(bits + i * stride);
		int better;
		if (best < 0)
			better = 1;
		else if (w == size || bestWidth == size)
			better = w == size && (bestWidth != size || b > bestBits);
		else if (w > size)
			better = bestWidth < size || w < bestWidth || (w == bestWidth && b > bestBits);
		else
			better = bestWidth < size && (w > bestWidth || (w == bestWidth && b > bestBits));
		if (better) {
			best = i;
			bestWidth = w;
			bestBits = b;
		}
	}
	return best;
}

/* Writes one icon image as a file libgdiplus reads (a one-entry .ico, or the PNG a newer icon
 * holds) and loads it. */
static void *icon_from_image(const unsigned char *entry16, const unsigned char *image, uint32_t length, int size)
{
	char path[] = "/tmp/landero-icon-XXXXXX";
	int fd = mkstemp(path);
	if (fd < 0)
		return NULL;
	FILE *f = fdopen(fd, "wb");
	int png = length >= 8 && memcmp(image, "\x89PNG", 4) == 0;
	if (!png) {
		unsigned char header[22] = { 0, 0, 1, 0, 1, 0 };
		memcpy(header + 6, entry16, 8);
		header[14] = length & 0xFF, header[15] = length >> 8 & 0xFF;
		header[16] = length >> 16 & 0xFF, header[17] = length >> 24;
		header[18] = 22;
		fwrite(header, 1, 22, f);
	}
	fwrite(image, 1, length, f);
	fclose(f);
	void *icon = load_icon(path, size);
	unlink(path);
	return icon;
}

/* .ico file: the image for size. */
static void *ico_icon(const unsigned char *data, size_t length, int size)
{
	if (length < 6 || u16(data) != 0 || u16(data + 2) != 1)
		return NULL;
	int count = u16(data + 4);
	if (count == 0 || 6 + 16 * (size_t)count > length)
		return NULL;
	int i = best_entry(data + 6, data + 6 + 6, 16, count, size);
	const unsigned char *entry = data + 6 + 16 * i;
	uint32_t bytes = u32(entry + 8), offset = u32(entry + 12);
	if (offset > length || bytes > length - offset)
		return NULL;
	return icon_from_image(entry, data + offset, bytes, size);
}

typedef struct {
	const unsigned char *data;
	size_t length;
	const unsigned char *sections;
	int sectionCount;
	uint32_t resourceOffset;
} PE;

static int pe_open(PE *pe, const unsigned char *data, size_t length)
{
	if (length < 0x40 || data[0] != 'M' || data[1] != 'Z')
		return 0;
	uint32_t nt = u32(data + 0x3C);
	if (nt > length - 24 || memcmp(data + nt, "PE\0\0", 4) != 0)
		return 0;
	const unsigned char *coff = data + nt + 4;
	int sectionCount = u16(coff + 2);
	int optionalSize = u16(coff + 16);
	const unsigned char *optional = coff + 20;
	if ((size_t)(optional - data) + optionalSize + 40 * (size_t)sectionCount > length)
		return 0;
	int directories = u16(optional) == 0x20B ? 112 : 96;
	if (optionalSize < directories + 3 * 8)
		return 0;
	uint32_t resourceRva = u32(optional + directories + 2 * 8);
	pe->data = data;
	pe->length = length;
	pe->sections = optional + optionalSize;
	pe->sectionCount = sectionCount;
	pe->resourceOffset = 0;
	for (int i = 0; i < sectionCount; i++) {
		const unsigned char *s = pe->sections + 40 * i;
		uint32_t va = u32(s + 12), size = u32(s + 16), raw = u32(s + 20);
		if (resourceRva >= va && resourceRva < va + size)
			pe->resourceOffset = raw + (resourceRva - va);
	}
	return resourceRva != 0 && pe->resourceOffset != 0 && pe->resourceOffset < length;
}

static const unsigned char *pe_rva(PE *pe, uint32_t rva, uint32_t size)
{
	for (int i = 0; i < pe->sectionCount; i++) {
		const unsigned char *s = pe->sections + 40 * i;
		uint32_t va = u32(s + 12), rawSize = u32(s + 16), raw = u32(s + 20);
		if (rva >= va && rva - va <= rawSize && size <= rawSize - (rva - va) && raw + (rva - va) + (size_t)size <= pe->length)
			return pe->data + raw + (rva - va);
	}
	return NULL;
}

/* The resource directory at offset `dir` (relative to the resource section): its entry count and
 * first entry. */
static const unsigned char *pe_dir(PE *pe, uint32_t dir, int *count)
{
	size_t at = pe->resourceOffset + (size_t)(dir & 0x7FFFFFFF);
	if (at + 16 > pe->length)
		return NULL;
	*count = u16(pe->data + at + 12) + u16(pe->data + at + 14);
	if (at + 16 + 8 * (size_t)*count > pe->length)
		return NULL;
	return pe->data + at + 16;
}

/* The data of the type/name resource: name is an index among the type's entries (index >= 0) or
 * an id (index < 0 means id -index). First language. */
static const unsigned char *pe_resource(PE *pe, uint32_t type, int index, uint32_t id, uint32_t *size)
{
	int count;
	const unsigned char *types = pe_dir(pe, 0, &count);
	for (int t = 0; types && t < count; t++) {
		if (u32(types + 8 * t) != type || !(u32(types + 8 * t + 4) & 0x80000000))
			continue;
		int names;
		const unsigned char *entries = pe_dir(pe, u32(types + 8 * t + 4), &names);
		for (int n = 0; entries && n < names; n++) {
			if (index >= 0 ? n != index : u32(entries + 8 * n) != id)
				continue;
			uint32_t next = u32(entries + 8 * n + 4);
			while (next & 0x80000000) {
				int languages;
				const unsigned char *lang = pe_dir(pe, next, &languages);
				if (lang == NULL || languages == 0)
					return NULL;
				next = u32(lang + 4);
			}
			size_t at = pe->resourceOffset + (size_t)next;
			if (at + 16 > pe->length)
				return NULL;
			*size = u32(pe->data + at + 4);
			return pe_rva(pe, u32(pe->data + at), *size);
		}
	}
	return NULL;
}

/* Executable: the image for size of the icon group at index (or with id -index). */
static void *pe_icon(const unsigned char *data, size_t length, int index, int size)
{
	PE pe;
	if (!pe_open(&pe, data, length))
		return NULL;
	uint32_t groupSize;
	const unsigned char *group = index >= 0
		? pe_resource(&pe, RT_GROUP_ICON, index, 0, &groupSize)
		: pe_resource(&pe, RT_GROUP_ICON, -1, (uint32_t)-index, &groupSize);
	if (group == NULL || groupSize < 6)
		return NULL;
	int count = u16(group + 4);
	if (count == 0 || 6 + 14 * (size_t)count > groupSize)
		return NULL;
	int i = best_entry(group + 6, group + 6 + 6, 14, count, size);
	const unsigned char *entry = group + 6 + 14 * i;
	uint32_t imageSize;
	const unsigned char *image = pe_resource(&pe, RT_ICON, -1, u16(entry + 12), &imageSize);
	if (image == NULL)
		return NULL;
	return icon_from_image(entry, image, imageSize, size);
}

/* The file's own icon at index: a .ico file or an executable. */
static void *file_icon(const char *path, int index, int size)
{
	size_t length;
	unsigned char *data = read_file(path, &length);
	if (data == NULL)
		return NULL;
	void *icon = NULL;
	if (length >= 2 && data[0] == 'M' && data[1] == 'Z')
		icon = pe_icon(data, length, index, size);
	else if (index == 0)
		icon = ico_icon(data, length, size);
	free(data);
	return icon;
}

/* Windows path to a Linux one. */
static void to_linux(const char *windows, char *path, size_t capacity)
{
	if (isalpha((unsigned char)windows[0]) && windows[1] == ':')
		windows += 2;
	size_t n = 0;
	for (; windows[n] && n < capacity - 1; n++)
		path[n] = windows[n] == '\\' ? '/' : windows[n];
	path[n] = 0;
}

/* The theme icon called name, from a theme's size x size folder. */
static void *theme_icon(const char *name, int size)
{
	static const char *themes[] = { "Adwaita", "hicolor" };
	static const char *contexts[] = { "mimetypes", "places" };
	char file[512];
	for (int t = 0; t < 2; t++) {
		for (int c = 0; c < 2; c++) {
			snprintf(file, sizeof file, "/usr/share/icons/%s/%dx%d/%s/%s.png", themes[t], size, size, contexts[c], name);
			if (access(file, R_OK) == 0)
				return load_icon(file, size);
		}
	}
	return NULL;
}

/* The icon of the file's MIME type (by name, as globs2 lists them by weight). */
static void *mime_icon(const char *path, int size)
{
	const char *base = strrchr(path, '/');
	base = base ? base + 1 : path;
	char mime[256] = "";
	FILE *f = fopen("/usr/share/mime/globs2", "r");
	char line[512];
	while (f && fgets(line, sizeof line, f)) {
		char *type = strchr(line, ':');
		char *glob = type ? strchr(type + 1, ':') : NULL;
		if (line[0] == '#' || glob == NULL)
			continue;
		*glob++ = 0;
		glob[strcspn(glob, ":\n")] = 0;
		if (fnmatch(glob, base, FNM_CASEFOLD) == 0) {
			snprintf(mime, sizeof mime, "%s", type + 1);
			break;
		}
	}
	if (f)
		fclose(f);
	if (mime[0] == 0)
		snprintf(mime, sizeof mime, "application/octet-stream");
	char name[256];
	snprintf(name, sizeof name, "%s", mime);
	for (char *p = name; *p; p++)
		if (*p == '/')
			*p = '-';
	void *icon = theme_icon(name, size);
	if (icon)
		return icon;
	f = fopen("/usr/share/mime/generic-icons", "r");
	size_t mimeLength = strlen(mime);
	while (f && fgets(line, sizeof line, f)) {
		if (strncmp(line, mime, mimeLength) == 0 && line[mimeLength] == ':') {
			line[strcspn(line, "\n")] = 0;
			icon = theme_icon(line + mimeLength + 1, size);
			break;
		}
	}
	if (f)
		fclose(f);
	if (icon == NULL) {
		/* The media type's generic icon, e.g. text-x-generic. */
		snprintf(name, sizeof name, "%.*s-x-generic", (int)strcspn(mime, "/"), mime);
		icon = theme_icon(name, size);
	}
	return icon ? icon : theme_icon("application-x-generic", size);
}

int32_t ExtractIconEx(const char *file, int32_t index, void **large, void **small, uint32_t count)
{
	char path[4096];
	if (large)
		*large = NULL;
	if (small)
		*small = NULL;
	if (file == NULL || count == 0)
		return 0;
	to_linux(file, path, sizeof path);
	if (large)
		*large = file_icon(path, index, 32);
	if (small)
		*small = file_icon(path, index, 16);
	return (large && *large) || (small && *small) ? 1 : 0;
}

intptr_t SHGetFileInfo(const char *file, uint32_t attributes, SHFILEINFO_HEAD *info, uint32_t size, uint32_t flags)
{
	char path[4096];
	struct stat st;
	if (file == NULL || info == NULL)
		return 0;
	to_linux(file, path, sizeof path);
	if (stat(path, &st) != 0)
		return 0;
	if (!(flags & SHGFI_ICON))
		return 1;
	int iconSize = flags & SHGFI_SMALLICON ? 16 : 32;
	void *icon = NULL;
	if (S_ISDIR(st.st_mode))
		icon = theme_icon("folder", iconSize);
	else
		icon = file_icon(path, 0, iconSize);
	if (icon == NULL && !S_ISDIR(st.st_mode))
		icon = mime_icon(path, iconSize);
	if (icon == NULL)
		return 0;
	info->hIcon = icon;
	info->iIcon = 0;
	return 1;
}
