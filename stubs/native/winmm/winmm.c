/*
 * Stand-in for winmm.dll (Windows multimedia API) under Mono on Linux; mapped by the dllmap configs
 * shipped beside the assemblies that call it (Landero.Multimedia, Landero.GamePad).
 * Nothing sounds and no device is touched: what the callers send is recorded, and what they
 * read comes from files named by environment variables.
 *
 *   LANDERO_WINMM_LOG         file to which one line per call is appended:
 *                             "<monotonic ms> <function> <details>", e.g.
 *                             "1234 midiOutShortMsg 90 3C 40", "1300 mciSendString play cd".
 *   LANDERO_WINMM_MCI         replies to MCI command strings, one per line: "<command>\t<reply>";
 *                             a reply "!<n>" makes the command fail with MCI error n. Commands
 *                             not listed succeed with an empty reply.
 *   LANDERO_WINMM_MIDIIN      when set, there is one MIDI input device; after midiInStart it
 *                             delivers the file's lines "<message hex> [<ms>]" as MIM_DATA.
 *   LANDERO_WINMM_JOYSTICKS   one joystick per line: "<x> <y> <z> <r> <u> <v> <buttons> <pov> <name>"
 *                             (axes 0..65535, buttons a bit mask, pov in 1/100 degree or -1);
 *                             read again at every joyGetPosEx, so a test can move the stick.
 *                             No file, no joysticks.
 * There is always one MIDI output device.
 * Built by the build (Directory.Build.targets, <NativeStub Include="winmm" />):
 *   gcc -shared -fPIC -O2 -o libwinmm.so winmm.c
 */
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALPARAM 11
#define JOYERR_PARMS 165
#define JOYERR_UNPLUGGED 167
#define MIM_DATA 0x3C3
#define MAXPNAMELEN 32

static pthread_mutex_t log_lock = PTHREAD_MUTEX_INITIALIZER;

static long long now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static void record(const char *format, ...)
{
	const char *path = getenv("LANDERO_WINMM_LOG");
	FILE *f;
	va_list ap;
	if (path == NULL || *path == '\0')
		return;
	pthread_mutex_lock(&log_lock);
	f = fopen(path, "a");
	if (f != NULL) {
		fprintf(f, "%lld ", now_ms());
		va_start(ap, format);
		vfprintf(f, format, ap);
		va_end(ap);
		fputc('\n', f);
		fclose(f);
	}
	pthread_mutex_unlock(&log_lock);
}

static void copy_text(char *to, size_t size, const char *from)
{
	snprintf(to, size, "%s", from);
}

/* ---- MIDI output ---- */

typedef struct {
	uint16_t wMid, wPid;
	uint32_t vDriverVersion;
	char szPname[MAXPNAMELEN];
	uint16_t wTechnology, wVoices, wNotes, wChannelMask;
	uint32_t dwSupport;
} MIDIOUTCAPSA;

static int midi_out_handle = 0x4D4F; /* the address is the handle */

unsigned int midiOutGetNumDevs(void)
{
	return 1;
}

unsigned int midiOutGetDevCapsA(uintptr_t id, MIDIOUTCAPSA *caps, unsigned int size)
{
	if (id != 0)
		return MMSYSERR_BADDEVICEID;
	if (caps == NULL || size < sizeof(MIDIOUTCAPSA))
		return MMSYSERR_INVALPARAM;
	memset(caps, 0, sizeof(*caps));
	copy_text(caps->szPname, sizeof(caps->szPname), "Landero winmm stand-in");
	caps->wTechnology = 7; /* MOD_SWSYNTH */
	caps->wChannelMask = 0xFFFF;
	return MMSYSERR_NOERROR;
}

unsigned int midiOutOpen(void **handle, unsigned int id, uintptr_t callback, uintptr_t instance, unsigned int flags)
{
	if (id != 0 && id != 0xFFFFFFFFu) { /* 0xFFFFFFFF is MIDI_MAPPER */
		record("midiOutOpen %u failed", id);
		return MMSYSERR_BADDEVICEID;
	}
	*handle = &midi_out_handle;
	record("midiOutOpen %u", id);
	return MMSYSERR_NOERROR;
}

unsigned int midiOutShortMsg(void *handle, uint32_t message)
{
	if (handle != &midi_out_handle)
		return MMSYSERR_INVALHANDLE;
	record("midiOutShortMsg %02X %02X %02X", message & 0xFF, (message >> 8) & 0xFF, (message >> 16) & 0xFF);
	return MMSYSERR_NOERROR;
}

unsigned int midiOutReset(void *handle)
{
	if (handle != &midi_out_handle)
		return MMSYSERR_INVALHANDLE;
	record("midiOutReset");
	return MMSYSERR_NOERROR;
}

unsigned int midiOutClose(void *handle)
{
	if (handle != &midi_out_handle)
		return MMSYSERR_INVALHANDLE;
	record("midiOutClose");
	return MMSYSERR_NOERROR;
}

unsigned int midiOutGetErrorTextA(unsigned int error, char *text, unsigned int size)
{
	if (text == NULL || size == 0)
		return MMSYSERR_INVALPARAM;
	snprintf(text, size, "MIDI error %u", error);
	return MMSYSERR_NOERROR;
}

unsigned int midiOutGetErrorText(unsigned int error, char *text, unsigned int size)
{
	return midiOutGetErrorTextA(error, text, size);
}

/* ---- MIDI input ---- */

typedef struct {
	uint16_t wMid, wPid;
	uint32_t vDriverVersion;
	char szPname[MAXPNAMELEN];
	uint32_t dwSupport;
} MIDIINCAPSA;

typedef void (*midi_in_callback)(void *handle, unsigned int msg, uintptr_t instance, uintptr_t param1, uintptr_t param2);

static struct {
	int open, running, stop;
	midi_in_callback callback;
	uintptr_t instance;
	pthread_t thread;
} midi_in;

unsigned int midiInGetNumDevs(void)
{
	const char *path = getenv("LANDERO_WINMM_MIDIIN");
	return path != NULL && *path != '\0' ? 1 : 0;
}

unsigned int midiInGetDevCapsA(uintptr_t id, MIDIINCAPSA *caps, unsigned int size)
{
	if (id >= midiInGetNumDevs())
		return MMSYSERR_BADDEVICEID;
	if (caps == NULL || size < sizeof(MIDIINCAPSA))
		return MMSYSERR_INVALPARAM;
	memset(caps, 0, sizeof(*caps));
	copy_text(caps->szPname, sizeof(caps->szPname), "Landero winmm stand-in input");
	return MMSYSERR_NOERROR;
}

unsigned int midiInOpen(void **handle, unsigned int id, uintptr_t callback, uintptr_t instance, unsigned int flags)
{
	if (id >= midiInGetNumDevs() || midi_in.open)
		return MMSYSERR_BADDEVICEID;
	midi_in.open = 1;
	midi_in.callback = (midi_in_callback)callback;
	midi_in.instance = instance;
	*handle = &midi_in;
	record("midiInOpen %u", id);
	return MMSYSERR_NOERROR;
}

static void *midi_in_feed(void *unused)
{
	FILE *f = fopen(getenv("LANDERO_WINMM_MIDIIN"), "r");
	char line[256];
	long long start = now_ms();
	if (f == NULL)
		return NULL;
	while (!midi_in.stop && fgets(line, sizeof(line), f) != NULL) {
		unsigned long message;
		long long at = 0;
		int n = sscanf(line, "%lx %lld", &message, &at);
		if (n < 1)
			continue;
		while (!midi_in.stop && now_ms() - start < at)
			usleep(1000);
		if (midi_in.stop)
			break;
		if (midi_in.callback != NULL)
			midi_in.callback(&midi_in, MIM_DATA, midi_in.instance, message, (uintptr_t)(now_ms() - start));
	}
	fclose(f);
	return NULL;
}

unsigned int midiInStart(void *handle)
{
	if (handle != &midi_in || !midi_in.open)
		return MMSYSERR_INVALHANDLE;
	if (!midi_in.running) {
		midi_in.stop = 0;
		midi_in.running = pthread_create(&midi_in.thread, NULL, midi_in_feed, NULL) == 0;
	}
	record("midiInStart");
	return MMSYSERR_NOERROR;
}

static void stop_feed(void)
{
	if (midi_in.running) {
		midi_in.stop = 1;
		pthread_join(midi_in.thread, NULL);
		midi_in.running = 0;
	}
}

unsigned int midiInStop(void *handle)
{
	if (handle != &midi_in || !midi_in.open)
		return MMSYSERR_INVALHANDLE;
	stop_feed();
	record("midiInStop");
	return MMSYSERR_NOERROR;
}

unsigned int midiInClose(void *handle)
{
	if (handle != &midi_in || !midi_in.open)
		return MMSYSERR_INVALHANDLE;
	stop_feed();
	midi_in.open = 0;
	record("midiInClose");
	return MMSYSERR_NOERROR;
}

/* ---- MCI ---- */

/* The reply listed for a command in LANDERO_WINMM_MCI; 0 or an MCI error number. */
static unsigned int mci_reply(const char *command, char *reply, unsigned int size)
{
	const char *path = getenv("LANDERO_WINMM_MCI");
	FILE *f;
	char line[1024];
	size_t length = strlen(command);
	unsigned int result = 0;
	if (reply != NULL && size > 0)
		reply[0] = '\0';
	if (path == NULL || *path == '\0' || (f = fopen(path, "r")) == NULL)
		return 0;
	while (fgets(line, sizeof(line), f) != NULL) {
		line[strcspn(line, "\r\n")] = '\0';
		if (strncmp(line, command, length) == 0 && line[length] == '\t') {
			const char *answer = line + length + 1;
			if (answer[0] == '!')
				result = (unsigned int)atoi(answer + 1);
			else if (reply != NULL)
				copy_text(reply, size, answer);
			break;
		}
	}
	fclose(f);
	return result;
}

unsigned int mciSendStringA(const char *command, char *reply, unsigned int size, void *callback)
{
	unsigned int result = mci_reply(command, reply, size);
	if (result != 0)
		record("mciSendString %s -> error %u", command, result);
	else
		record("mciSendString %s", command);
	return result;
}

unsigned int mciSendString(const char *command, char *reply, unsigned int size, void *callback)
{
	return mciSendStringA(command, reply, size, callback);
}

int mciGetErrorStringA(unsigned int error, char *text, unsigned int size)
{
	if (text == NULL || size == 0)
		return 0;
	snprintf(text, size, "MCI error %u", error);
	return 1;
}

/* ---- joysticks ---- */

typedef struct {
	uint16_t wMid, wPid;
	char szPname[MAXPNAMELEN];
	uint32_t wXmin, wXmax, wYmin, wYmax, wZmin, wZmax, wNumButtons, wPeriodMin, wPeriodMax;
	uint32_t wRmin, wRmax, wUmin, wUmax, wVmin, wVmax, wCaps, wMaxAxes, wNumAxes, wMaxButtons;
	char szRegKey[MAXPNAMELEN];
	char szOEMVxD[260];
} JOYCAPSA;

typedef struct {
	uint32_t wXpos, wYpos, wZpos, wButtons;
} JOYINFO;

typedef struct {
	uint32_t dwSize, dwFlags, dwXpos, dwYpos, dwZpos, dwRpos, dwUpos, dwVpos;
	uint32_t dwButtons, dwButtonNumber, dwPOV, dwReserved1, dwReserved2;
} JOYINFOEX;

typedef struct {
	long axes[6];
	unsigned long buttons;
	long pov;
	char name[MAXPNAMELEN];
} joystick;

/* Reads line id of LANDERO_WINMM_JOYSTICKS (or only counts the lines when stick is NULL). */
static unsigned int read_joysticks(unsigned int id, joystick *stick)
{
	const char *path = getenv("LANDERO_WINMM_JOYSTICKS");
	FILE *f;
	char line[512];
	unsigned int count = 0;
	if (path == NULL || *path == '\0' || (f = fopen(path, "r")) == NULL)
		return 0;
	while (fgets(line, sizeof(line), f) != NULL) {
		int used = 0;
		joystick j;
		memset(&j, 0, sizeof(j));
		line[strcspn(line, "\r\n")] = '\0';
		if (sscanf(line, "%ld %ld %ld %ld %ld %ld %lu %ld %n", &j.axes[0], &j.axes[1], &j.axes[2],
				&j.axes[3], &j.axes[4], &j.axes[5], &j.buttons, &j.pov, &used) < 8)
			continue;
		copy_text(j.name, sizeof(j.name), line + used);
		if (stick != NULL && count == id) {
			*stick = j;
			fclose(f);
			return 1;
		}
		count++;
	}
	fclose(f);
	return stick != NULL ? 0 : count;
}

unsigned int joyGetNumDevs(void)
{
	return read_joysticks(0, NULL);
}

unsigned int joyGetDevCaps(uintptr_t id, JOYCAPSA *caps, unsigned int size)
{
	joystick j;
	if (caps == NULL || size < sizeof(JOYCAPSA))
		return MMSYSERR_INVALPARAM;
	if (!read_joysticks((unsigned int)id, &j))
		return JOYERR_PARMS;
	memset(caps, 0, sizeof(*caps));
	copy_text(caps->szPname, sizeof(caps->szPname), j.name);
	caps->wXmax = caps->wYmax = caps->wZmax = caps->wRmax = caps->wUmax = caps->wVmax = 65535;
	caps->wNumButtons = caps->wMaxButtons = 32;
	caps->wPeriodMin = 10;
	caps->wPeriodMax = 1000;
	caps->wCaps = 0x1F; /* JOYCAPS_HASZ | HASR | HASU | HASV | HASPOV */
	caps->wNumAxes = caps->wMaxAxes = 6;
	copy_text(caps->szRegKey, sizeof(caps->szRegKey), "DINPUT.DLL");
	copy_text(caps->szOEMVxD, sizeof(caps->szOEMVxD), "");
	return MMSYSERR_NOERROR;
}

unsigned int joyGetDevCapsA(uintptr_t id, JOYCAPSA *caps, unsigned int size)
{
	return joyGetDevCaps(id, caps, size);
}

unsigned int joyGetPos(unsigned int id, JOYINFO *info)
{
	joystick j;
	if (info == NULL)
		return MMSYSERR_INVALPARAM;
	if (!read_joysticks(id, &j))
		return JOYERR_UNPLUGGED;
	info->wXpos = (uint32_t)j.axes[0];
	info->wYpos = (uint32_t)j.axes[1];
	info->wZpos = (uint32_t)j.axes[2];
	info->wButtons = (uint32_t)(j.buttons & 0xF);
	return MMSYSERR_NOERROR;
}

unsigned int joyGetPosEx(unsigned int id, JOYINFOEX *info)
{
	joystick j;
	unsigned long b;
	if (info == NULL || info->dwSize < sizeof(JOYINFOEX))
		return MMSYSERR_INVALPARAM;
	if (!read_joysticks(id, &j))
		return JOYERR_UNPLUGGED;
	info->dwXpos = (uint32_t)j.axes[0];
	info->dwYpos = (uint32_t)j.axes[1];
	info->dwZpos = (uint32_t)j.axes[2];
	info->dwRpos = (uint32_t)j.axes[3];
	info->dwUpos = (uint32_t)j.axes[4];
	info->dwVpos = (uint32_t)j.axes[5];
	info->dwButtons = (uint32_t)j.buttons;
	info->dwButtonNumber = 0;
	for (b = j.buttons; b != 0; b >>= 1)
		info->dwButtonNumber += b & 1;
	info->dwPOV = (uint32_t)j.pov;
	return MMSYSERR_NOERROR;
}
