/*
 * Stand-in for shell32.dll's SHFileOperation (also exported as SHFileOperationW) under Mono on
 * Linux; mapped by the dllmap config shipped beside Landero.Core, whose FileOperation (src/Landero/
 * CoreLibrary) and ShellOperation (src/FileOperations) copy, move, delete and rename through it.
 * The caller passes SHFILEOPSTRUCTW: the source and destination are lists of UTF-16 paths, each
 * ended by a null, the list by a second null (CharSet.Unicode marshals them as UTF-16 on Linux).
 * Paths are read as Windows writes them: '\' separates, a leading drive letter "C:" is dropped.
 *   FO_MOVE   moves each source to the destination (into it when it is a folder); across file
 *             systems it copies and then deletes.
 *   FO_COPY   copies files and whole folders (into the destination when it is a folder), making the
 *             destination's missing folders.
 *   FO_DELETE deletes files and whole folders; with FOF_ALLOWUNDO it moves them to the desktop's
 *             trash instead (the freedesktop.org trash, $XDG_DATA_HOME/Trash), as Windows moves them
 *             to the recycle bin.
 *   FO_RENAME renames the source to the destination.
 * A source name may hold the wildcards * and ?. FOF_MULTIDESTFILES pairs each source with its own
 * destination. No dialog is shown: the confirmation and progress flags change nothing.
 * Answers 0 on success, else the errno of the first failure (fAnyOperationsAborted stays 0).
 * Built by the build (Directory.Build.targets, <NativeStub Include="shell32" />) together with the
 * other files of this folder into libshell32.so.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <glob.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define FO_MOVE 1
#define FO_COPY 2
#define FO_DELETE 3
#define FO_RENAME 4
#define FOF_MULTIDESTFILES 0x0001
#define FOF_ALLOWUNDO 0x0040

typedef struct {
	void *hwnd;
	uint32_t wFunc;
	const uint16_t *pFrom;
	const uint16_t *pTo;
	uint16_t fFlags;
	int32_t fAnyOperationsAborted;
	void *hNameMappings;
	const uint16_t *lpszProgressTitle;
} SHFILEOPSTRUCTW;

/* One UTF-16 path to UTF-8, '\' to '/', "C:" dropped; answers the units read (without the null). */
static size_t to_path(const uint16_t *src, char *out, size_t size)
{
	size_t n = 0, o = 0;
	while (src[n] != 0) {
		uint32_t c = src[n++];
		if (c >= 0xD800 && c < 0xDC00 && src[n] >= 0xDC00 && src[n] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (src[n++] - 0xDC00);
		if (c == '\\')
			c = '/';
		if (o + 4 >= size)
			continue;
		if (c < 0x80) {
			out[o++] = (char)c;
		} else if (c < 0x800) {
			out[o++] = (char)(0xC0 | (c >> 6));
			out[o++] = (char)(0x80 | (c & 0x3F));
		} else if (c < 0x10000) {
			out[o++] = (char)(0xE0 | (c >> 12));
			out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
			out[o++] = (char)(0x80 | (c & 0x3F));
		} else {
			out[o++] = (char)(0xF0 | (c >> 18));
			out[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
			out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
			out[o++] = (char)(0x80 | (c & 0x3F));
		}
	}
	out[o] = '\0';
	if (o >= 2 && ((out[0] | 0x20) >= 'a' && (out[0] | 0x20) <= 'z') && out[1] == ':')
		memmove(out, out + 2, o - 1);
	/* A trailing '/' (but not the root) is dropped, so a folder is named by its own name. */
	o = strlen(out);
	while (o > 1 && out[o - 1] == '/')
		out[--o] = '\0';
	return n;
}

static int is_dir(const char *path)
{
	struct stat st;
	return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

static const char *base_name(const char *path)
{
	const char *slash = strrchr(path, '/');
	return slash != NULL ? slash + 1 : path;
}

/* Makes the folders of path (like mkdir -p). */
static int make_dirs(const char *path)
{
	char buffer[PATH_MAX];
	size_t i;
	if (snprintf(buffer, sizeof(buffer), "%s", path) >= (int)sizeof(buffer))
		return ENAMETOOLONG;
	for (i = 1; buffer[i] != '\0'; i++) {
		if (buffer[i] == '/') {
			buffer[i] = '\0';
			if (mkdir(buffer, 0777) != 0 && errno != EEXIST)
				return errno;
			buffer[i] = '/';
		}
	}
	if (mkdir(buffer, 0777) != 0 && errno != EEXIST)
		return errno;
	return 0;
}

static int make_parent(const char *path)
{
	char parent[PATH_MAX];
	char *slash;
	snprintf(parent, sizeof(parent), "%s", path);
	slash = strrchr(parent, '/');
	if (slash == NULL || slash == parent)
		return 0;
	*slash = '\0';
	return make_dirs(parent);
}

static int copy_file(const char *from, const char *to)
{
	char buffer[65536];
	struct stat st;
	ssize_t got;
	int in, out, result = 0;
	if (stat(from, &st) != 0)
		return errno;
	in = open(from, O_RDONLY);
	if (in < 0)
		return errno;
	out = open(to, O_WRONLY | O_CREAT | O_TRUNC, st.st_mode & 0777);
	if (out < 0) {
		result = errno;
		close(in);
		return result;
	}
	while ((got = read(in, buffer, sizeof(buffer))) > 0) {
		if (write(out, buffer, (size_t)got) != got) {
			result = errno != 0 ? errno : EIO;
			break;
		}
	}
	if (got < 0)
		result = errno;
	close(in);
	if (close(out) != 0 && result == 0)
		result = errno;
	return result;
}

static int copy_tree(const char *from, const char *to)
{
	DIR *dir;
	struct dirent *entry;
	int result;
	if (!is_dir(from))
		return copy_file(from, to);
	result = make_dirs(to);
	if (result != 0)
		return result;
	dir = opendir(from);
	if (dir == NULL)
		return errno;
	while (result == 0 && (entry = readdir(dir)) != NULL) {
		char a[PATH_MAX], b[PATH_MAX];
		if (strcmp(entry->d_name, ".") == 0 || strcmp(entry->d_name, "..") == 0)
			continue;
		snprintf(a, sizeof(a), "%s/%s", from, entry->d_name);
		snprintf(b, sizeof(b), "%s/%s", to, entry->d_name);
		result = copy_tree(a, b);
	}
	closedir(dir);
	return result;
}

static int delete_tree(const char *path)
{
	DIR *dir;
	struct dirent *entry;
	struct stat st;
	int result = 0;
	if (lstat(path, &st) != 0)
		return errno;
	if (!S_ISDIR(st.st_mode))
		return unlink(path) == 0 ? 0 : errno;
	dir = opendir(path);
	if (dir == NULL)
		return errno;
	while (result == 0 && (entry = readdir(dir)) != NULL) {
		char child[PATH_MAX];
		if (strcmp(entry->d_name, ".") == 0 || strcmp(entry->d_name, "..") == 0)
			continue;
		snprintf(child, sizeof(child), "%s/%s", path, entry->d_name);
		result = delete_tree(child);
	}
	closedir(dir);
	if (result == 0 && rmdir(path) != 0)
		result = errno;
	return result;
}

static int move_path(const char *from, const char *to)
{
	int result;
	if (rename(from, to) == 0)
		return 0;
	if (errno != EXDEV)
		return errno;
	result = copy_tree(from, to);
	return result == 0 ? delete_tree(from) : result;
}

/* Moves path into the freedesktop.org trash: files/<name> and info/<name>.trashinfo. */
static int trash_path(const char *path)
{
	char trash[PATH_MAX], target[PATH_MAX], info[PATH_MAX], absolute[PATH_MAX], stamp[32];
	const char *data = getenv("XDG_DATA_HOME");
	const char *name = base_name(path);
	FILE *file;
	time_t now = time(NULL);
	int n, result;
	if (data != NULL && data[0] != '\0')
		snprintf(trash, sizeof(trash), "%s/Trash", data);
	else
		snprintf(trash, sizeof(trash), "%s/.local/share/Trash", getenv("HOME") != NULL ? getenv("HOME") : "");
	snprintf(target, sizeof(target), "%s/files", trash);
	if ((result = make_dirs(target)) != 0)
		return result;
	snprintf(target, sizeof(target), "%s/info", trash);
	if ((result = make_dirs(target)) != 0)
		return result;
	for (n = 1;; n++) {
		if (n == 1) {
			snprintf(target, sizeof(target), "%s/files/%s", trash, name);
			snprintf(info, sizeof(info), "%s/info/%s.trashinfo", trash, name);
		} else {
			snprintf(target, sizeof(target), "%s/files/%s.%d", trash, name, n);
			snprintf(info, sizeof(info), "%s/info/%s.%d.trashinfo", trash, name, n);
		}
		if (access(target, F_OK) != 0 && access(info, F_OK) != 0)
			break;
	}
	if (realpath(path, absolute) == NULL)
		return errno;
	strftime(stamp, sizeof(stamp), "%Y-%m-%dT%H:%M:%S", localtime(&now));
	file = fopen(info, "w");
	if (file == NULL)
		return errno;
	/* The path is written URL-escaped, as the trash specification asks. */
	fputs("[Trash Info]\nPath=", file);
	for (n = 0; absolute[n] != '\0'; n++) {
		unsigned char c = (unsigned char)absolute[n];
		if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || strchr("/-._~", c) != NULL)
			fputc(c, file);
		else
			fprintf(file, "%%%02X", c);
	}
	fprintf(file, "\nDeletionDate=%s\n", stamp);
	fclose(file);
	result = move_path(path, target);
	if (result != 0)
		unlink(info);
	return result;
}

/* One source (no wildcards left) against its destination. */
static int operate(uint32_t func, uint16_t flags, const char *from, const char *to)
{
	char target[PATH_MAX];
	struct stat st;
	if (lstat(from, &st) != 0)
		return errno;
	switch (func) {
	case FO_DELETE:
		return (flags & FOF_ALLOWUNDO) != 0 ? trash_path(from) : delete_tree(from);
	case FO_RENAME:
		return rename(from, to) == 0 ? 0 : errno;
	case FO_MOVE:
	case FO_COPY:
		if (is_dir(to))
			snprintf(target, sizeof(target), "%s/%s", to, base_name(from));
		else
			snprintf(target, sizeof(target), "%s", to);
		if (make_parent(target) != 0)
			return errno;
		return func == FO_MOVE ? move_path(from, target) : copy_tree(from, target);
	default:
		return EINVAL;
	}
}

int SHFileOperation(SHFILEOPSTRUCTW *op)
{
	const uint16_t *from, *to;
	char source[PATH_MAX], dest[PATH_MAX];
	int result = 0;
	if (op == NULL || op->pFrom == NULL)
		return EINVAL;
	op->fAnyOperationsAborted = 0;
	from = op->pFrom;
	to = op->pTo;
	dest[0] = '\0';
	if (to != NULL && to[0] != 0)
		to += to_path(to, dest, sizeof(dest)) + 1;
	while (result == 0 && from[0] != 0) {
		from += to_path(from, source, sizeof(source)) + 1;
		if (strpbrk(base_name(source), "*?") != NULL) {
			glob_t found;
			size_t i;
			if (glob(source, 0, NULL, &found) == 0) {
				for (i = 0; result == 0 && i < found.gl_pathc; i++)
					result = operate(op->wFunc, op->fFlags, found.gl_pathv[i], dest);
				globfree(&found);
			}
		} else {
			result = operate(op->wFunc, op->fFlags, source, dest);
		}
		if ((op->fFlags & FOF_MULTIDESTFILES) != 0 && to != NULL && to[0] != 0)
			to += to_path(to, dest, sizeof(dest)) + 1;
	}
	return result;
}

int SHFileOperationW(SHFILEOPSTRUCTW *op)
{
	return SHFileOperation(op);
}
