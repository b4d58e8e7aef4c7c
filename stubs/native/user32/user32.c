/*
 * Stand-in for user32.dll (Windows window-manager API) under Mono on Linux; mapped by the dllmap
 * configs shipped beside the assemblies that call it (Landero.WinControl, Landero.PGraphics,
 * Landero.SystemInfo, Landero.Core). It holds only the functions the repo calls through
 * DllImport("user32"): SendMessage, SetCapture, ReleaseCapture, FlashWindowEx, RegisterHotKey,
 * UnregisterHotKey, GetForegroundWindow, GetWindowRect, DestroyIcon, SystemParametersInfo,
 * ExitWindowsEx.
 * Nothing is sent to a real window and the machine is never shut down: each call is recorded and
 * answers as Windows would when it accepts the call.
 *
 *   LANDERO_USER32_LOG   file to which one line per call is appended:
 *                        "<monotonic ms> <function> <details>", e.g.
 *                        "1234 RegisterHotKey 0x3a00012 0 0002 0041", "1300 ExitWindowsEx 0001 0".
 *
 * Hot keys: RegisterHotKey keeps a table and refuses (returns 0) an id already registered for the
 * same window or a key combination already registered by any window, as Windows does; the keys
 * are never pressed here, so WM_HOTKEY never arrives. SendMessage answers 0 to every message.
 * GetForegroundWindow answers the desktop pseudo-window, whose GetWindowRect is the X screen
 * (read through libX11 when it and a display are there; otherwise the call fails).
 * Built by the build (Directory.Build.targets, <NativeStub Include="user32" />):
 *   gcc -shared -fPIC -O2 -o libuser32.so user32.c
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MOD_NOREPEAT 0x4000
#define MAX_HOTKEYS 256
#define DESKTOP_WINDOW ((void *)(intptr_t)0x10010)

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { uint32_t cbSize; void *hwnd; uint32_t dwFlags; uint32_t uCount; uint32_t dwTimeout; } FLASHWINFO;
typedef struct { void *hwnd; int id; unsigned mods; unsigned vk; } HOTKEY;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static HOTKEY hotkeys[MAX_HOTKEYS];
static int hotkeyCount;
static void *capture;

static void logcall(const char *fmt, ...)
{
	const char *path = getenv("LANDERO_USER32_LOG");
	if (path == NULL || *path == 0)
		return;
	FILE *f = fopen(path, "a");
	if (f == NULL)
		return;
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	fprintf(f, "%lld ", (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
	va_list ap;
	va_start(ap, fmt);
	vfprintf(f, fmt, ap);
	va_end(ap);
	fputc('\n', f);
	fclose(f);
}

intptr_t SendMessage(void *hwnd, int32_t msg, intptr_t wParam, intptr_t lParam)
{
	logcall("SendMessage %p %04X %lld %lld", hwnd, (unsigned)msg, (long long)wParam, (long long)lParam);
	return 0;
}

/* Returns the window that held the capture before, as Windows does (NULL when none did). */
void *SetCapture(void *hwnd)
{
	pthread_mutex_lock(&lock);
	void *previous = capture;
	capture = hwnd;
	pthread_mutex_unlock(&lock);
	logcall("SetCapture %p", hwnd);
	return previous;
}

int32_t ReleaseCapture(void)
{
	pthread_mutex_lock(&lock);
	capture = NULL;
	pthread_mutex_unlock(&lock);
	logcall("ReleaseCapture");
	return 1;
}

/* Returns whether the window was active before the call; no window is active here. */
int32_t FlashWindowEx(FLASHWINFO *info)
{
	if (info == NULL)
		return 0;
	logcall("FlashWindowEx %p %u %u %u", info->hwnd, info->dwFlags, info->uCount, info->dwTimeout);
	return 0;
}

int32_t RegisterHotKey(void *hwnd, int32_t id, uint32_t modifiers, uint32_t vk)
{
	unsigned mods = modifiers & ~MOD_NOREPEAT;
	int ok = 1;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < hotkeyCount; i++)
	{
		if ((hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) || (hotkeys[i].mods == mods && hotkeys[i].vk == vk))
		{
			ok = 0;
			break;
		}
	}
	if (ok && hotkeyCount == MAX_HOTKEYS)
		ok = 0;
	if (ok)
	{
		HOTKEY h = { hwnd, id, mods, vk };
		hotkeys[hotkeyCount++] = h;
	}
	pthread_mutex_unlock(&lock);
	if (ok)
		logcall("RegisterHotKey %p %d %04X %04X", hwnd, id, mods, vk);
	return ok;
}

int32_t UnregisterHotKey(void *hwnd, int32_t id)
{
	int found = 0;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < hotkeyCount; i++)
	{
		if (hotkeys[i].hwnd == hwnd && hotkeys[i].id == id)
		{
			hotkeys[i] = hotkeys[--hotkeyCount];
			found = 1;
			break;
		}
	}
	pthread_mutex_unlock(&lock);
	logcall("UnregisterHotKey %p %d %d", hwnd, id, found);
	return found;
}

void *GetForegroundWindow(void)
{
	return DESKTOP_WINDOW;
}

/* The size of the default X screen, through libX11 loaded at run time; 0 when there is none. */
static int screen_size(int *width, int *height)
{
	void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
	if (x11 == NULL)
		return 0;
	void *(*openDisplay)(const char *) = (void *(*)(const char *))dlsym(x11, "XOpenDisplay");
	int (*defaultScreen)(void *) = (int (*)(void *))dlsym(x11, "XDefaultScreen");
	int (*displayWidth)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayWidth");
	int (*displayHeight)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayHeight");
	int (*closeDisplay)(void *) = (int (*)(void *))dlsym(x11, "XCloseDisplay");
	int ok = 0;
	if (openDisplay && defaultScreen && displayWidth && displayHeight && closeDisplay)
	{
		void *display = openDisplay(NULL);
		if (display != NULL)
		{
			int screen = defaultScreen(display);
			*width = displayWidth(display, screen);
			*height = displayHeight(display, screen);
			closeDisplay(display);
			ok = 1;
		}
	}
	dlclose(x11);
	return ok;
}

int32_t GetWindowRect(void *hwnd, RECT *rect)
{
	int width, height;
	if (rect == NULL || hwnd != DESKTOP_WINDOW || !screen_size(&width, &height))
		return 0;
	rect->left = 0;
	rect->top = 0;
	rect->right = width;
	rect->bottom = height;
	return 1;
}

int32_t DestroyIcon(void *icon)
{
	return icon != NULL;
}

int32_t SystemParametersInfo(uint32_t action, uint32_t param, const char *value, uint32_t winIni)
{
	logcall("SystemParametersInfo %04X %u %s %u", action, param, value ? value : "", winIni);
	return 1;
}

int32_t ExitWindowsEx(uint32_t flags, uint32_t reason)
{
	logcall("ExitWindowsEx %04X %u", flags, reason);
	return 1;
}
