/*
 * Stand-in for winscard.dll (Windows PC/SC smart card API) under Mono on Linux; mapped by the
 * dllmap config shipped beside Landero.PCSC.
 * There is one reader, "Landero PC/SC Reader 0", and at most one card on it: the card described
 * by the file named by LANDERO_PCSC_CARD. No variable or no file: the reader is empty (a card
 * arrives when the file is written, and is taken away when the file is removed).
 *
 * The card file, one item a line ('#' starts a comment):
 *   type felica | mifare | <n>    felica is 4 (FeliCa), mifare 1 (ISO 14443 Type A, MIFARE
 *                                 Classic); a number is the card type the reader reports
 *   id <hex>                      the IDm / UID
 *   service <hex>                 FeliCa: the blocks that follow belong to this service code;
 *                                 as on a card, the low bits of the code say whether it may be
 *                                 read (bit 0) and written (bit 1 clear) without a key
 *   block <n> <hex>               block n (16 bytes; fewer digits are filled with zeros)
 *   key <sector> A|B <hex>        MIFARE Classic: the sector's key (default FFFFFFFFFFFF)
 * Writes go back into the file (the block's line is replaced, or added).
 *
 * Commands (APDUs with class FF, as a PC/SC contactless reader takes them), answered with data
 * and status word:
 *   FF CA 00 00 Le          GET DATA: the id                      90 00
 *   FF CA F3 00 Le          GET DATA: the card type (one byte)     90 00
 *   FF A4 00 01 02 lo hi    FeliCa SELECT FILE: the service code   90 00 / 6A 82 no such service
 *   FF 82 00 slot 06 key    LOAD KEYS into the reader (slot 0, 1)  90 00
 *   FF 86 00 00 05 01 msb lsb type slot
 *                           MIFARE GENERAL AUTHENTICATE with key A (60) or B (61) of the block's
 *                           sector                                 90 00 / 63 00 wrong key
 *   FF B0 msb lsb Le        READ BINARY of the block              16 bytes 90 00 / 69 82 not
 *                           authenticated (MIFARE) or not readable (FeliCa) / 6A 82 no such block
 *   FF D6 msb lsb Lc data   UPDATE BINARY of the block (MIFARE)
 *   FF D6 80 n Lc list data FeliCa UPDATE BINARY with a block list: n elements of 2 bytes
 *                           (8s bb) or 3 bytes (0s bb bb, block low byte first), then the data
 *                           Data shorter than 16 bytes a block are filled with zeros. 90 00 /
 *                           69 82 not writable or not authenticated / 67 00 too long
 *   other                   6D 00 (6E 00 for a class other than FF)
 * SCardControl SCARD_CTL_CODE(3500) (0x3136B0) with C0 08 answers the reader's serial number,
 * ASCII with a closing NUL. g_rgSCardT1Pci is exported as the T=1 protocol information.
 * Built by the build (Directory.Build.targets, <NativeStub Include="winscard" />):
 *   gcc -shared -fPIC -O2 -o libwinscard.so winscard.c
 */
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

#define SCARD_S_SUCCESS 0x00000000u
#define SCARD_E_INVALID_HANDLE 0x80100003u
#define SCARD_E_INVALID_PARAMETER 0x80100004u
#define SCARD_E_INSUFFICIENT_BUFFER 0x80100008u
#define SCARD_E_UNKNOWN_READER 0x80100009u
#define SCARD_E_TIMEOUT 0x8010000Au
#define SCARD_E_PROTO_MISMATCH 0x8010000Fu
#define SCARD_E_INVALID_VALUE 0x80100011u
#define SCARD_E_UNSUPPORTED_FEATURE 0x80100022u
#define SCARD_W_REMOVED_CARD 0x80100069u

#define SCARD_STATE_CHANGED 0x0002u
#define SCARD_STATE_UNKNOWN 0x0004u
#define SCARD_STATE_EMPTY 0x0010u
#define SCARD_STATE_PRESENT 0x0020u
#define SCARD_STATE_INUSE 0x0100u
#define SCARD_PROTOCOL_T1 2u
#define INFINITE 0xFFFFFFFFu

#define FELICA 4
#define MIFARE 1
#define BLOCK 16
#define MAX_BLOCKS 1024
#define MAX_HANDLES 64
#define READER_SERIAL "LANDERO-RW-0001"

static const char reader_name[] = "Landero PC/SC Reader 0";

typedef struct {
	uint32_t dwProtocol, cbPciLength;
} SCARD_IO_REQUEST;

const SCARD_IO_REQUEST g_rgSCardT1Pci = { SCARD_PROTOCOL_T1, sizeof(SCARD_IO_REQUEST) };

typedef struct {
	const uint16_t *szReader;
	void *pvUserData;
	uint32_t dwCurrentState, dwEventState, cbAtr;
	uint8_t rgbAtr[36];
} SCARD_READERSTATEW;

typedef struct {
	int service; /* FeliCa service code; -1 on MIFARE */
	int number;
	uint8_t data[BLOCK];
} block;

typedef struct {
	int type;
	uint8_t id[32];
	int id_length;
	int services[64];
	int service_count;
	block blocks[MAX_BLOCKS];
	int block_count;
	uint8_t keys[40][2][6]; /* sector, A/B */
} card;

typedef struct {
	int open;
	int service;       /* selected FeliCa service, -1 none */
	int sector;        /* authenticated MIFARE sector, -1 none */
} connection;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int contexts[MAX_HANDLES];
static connection connections[MAX_HANDLES];
static uint8_t reader_keys[2][6];
static int reader_key_loaded[2];

/* Handles are small numbers with a tag, so that a stray value is refused. */
#define CONTEXT_TAG 0x5C000000
#define CARD_TAG 0x5D000000

static int handle_index(intptr_t handle, intptr_t tag)
{
	intptr_t index = handle - tag;
	return index >= 0 && index < MAX_HANDLES ? (int)index : -1;
}

static int valid_context(intptr_t context)
{
	int i = handle_index(context, CONTEXT_TAG);
	return i >= 0 && contexts[i];
}

static connection *find_connection(intptr_t handle)
{
	int i = handle_index(handle, CARD_TAG);
	return i >= 0 && connections[i].open ? &connections[i] : NULL;
}

/* ---- the card file ---- */

static const char *card_path(void)
{
	const char *path = getenv("LANDERO_PCSC_CARD");
	return path != NULL && *path != '\0' ? path : NULL;
}

static int card_present(void)
{
	const char *path = card_path();
	return path != NULL && access(path, R_OK) == 0;
}

static int hex_digit(int c)
{
	return isdigit(c) ? c - '0' : isxdigit(c) ? tolower(c) - 'a' + 10 : -1;
}

/* Reads hex digits (spaces allowed between bytes) into out; the number of bytes. */
static int parse_hex(const char *text, uint8_t *out, int size)
{
	int count = 0;
	while (*text != '\0' && count < size) {
		int high, low;
		while (*text == ' ' || *text == '\t' || *text == ':' || *text == '-')
			text++;
		if ((high = hex_digit((unsigned char)text[0])) < 0 || (low = hex_digit((unsigned char)text[1])) < 0)
			break;
		out[count++] = (uint8_t)(high << 4 | low);
		text += 2;
	}
	return count;
}

static int sector_of(int block_number)
{
	return block_number < 128 ? block_number / 4 : 32 + (block_number - 128) / 16;
}

/* Loads the card file; 0 when there is no card. */
static int load_card(card *c)
{
	const char *path = card_path();
	FILE *f;
	char line[512];
	int service = -1;
	if (path == NULL || (f = fopen(path, "r")) == NULL)
		return 0;
	memset(c, 0, sizeof(*c));
	memset(c->keys, 0xFF, sizeof(c->keys));
	while (fgets(line, sizeof(line), f) != NULL) {
		char word[32], rest[480], which;
		int number;
		line[strcspn(line, "#\r\n")] = '\0';
		rest[0] = '\0';
		if (sscanf(line, "%31s %479[^\n]", word, rest) < 1)
			continue;
		if (strcasecmp(word, "type") == 0) {
			if (strcasecmp(rest, "felica") == 0)
				c->type = FELICA;
			else if (strcasecmp(rest, "mifare") == 0)
				c->type = MIFARE;
			else
				c->type = atoi(rest);
		} else if (strcasecmp(word, "id") == 0) {
			c->id_length = parse_hex(rest, c->id, sizeof(c->id));
		} else if (strcasecmp(word, "service") == 0) {
			service = (int)strtol(rest, NULL, 16);
			if (c->service_count < 64)
				c->services[c->service_count++] = service;
		} else if (strcasecmp(word, "block") == 0 && c->block_count < MAX_BLOCKS) {
			char *data;
			block *b = &c->blocks[c->block_count++];
			number = (int)strtol(rest, &data, 10);
			b->service = c->type == FELICA ? service : -1;
			b->number = number;
			parse_hex(data, b->data, BLOCK);
		} else if (strcasecmp(word, "key") == 0) {
			char key[64];
			if (sscanf(rest, "%d %c %63s", &number, &which, key) == 3 && number >= 0 && number < 40)
				parse_hex(key, c->keys[number][toupper((unsigned char)which) == 'B'], 6);
		}
	}
	fclose(f);
	return 1;
}

static block *find_block(card *c, int service, int number)
{
	int i;
	for (i = 0; i < c->block_count; i++)
		if (c->blocks[i].service == service && c->blocks[i].number == number)
			return &c->blocks[i];
	return NULL;
}

/* Writes a block back into the card file: its line replaced, or added after its service's lines. */
static int save_block(card *c, const block *b)
{
	const char *path = card_path();
	char temp[4096], line[512], text[64];
	FILE *in, *out;
	int service = -1, written = 0, i;
	int in_section = c->type != FELICA;
	for (i = 0; i < BLOCK; i++)
		sprintf(text + i * 2, "%02X", b->data[i]);
	snprintf(temp, sizeof(temp), "%s.writing", path);
	if ((in = fopen(path, "r")) == NULL)
		return 0;
	if ((out = fopen(temp, "w")) == NULL) {
		fclose(in);
		return 0;
	}
	while (fgets(line, sizeof(line), in) != NULL) {
		char word[32], copy[512];
		int number = -1;
		strcpy(copy, line);
		copy[strcspn(copy, "#\r\n")] = '\0';
		word[0] = '\0';
		sscanf(copy, "%31s %d", word, &number);
		if (strcasecmp(word, "service") == 0) {
			if (in_section && !written && c->type == FELICA) {
				fprintf(out, "block %d %s\n", b->number, text);
				written = 1;
			}
			service = (int)strtol(copy + strlen("service") + 1, NULL, 16);
			in_section = service == b->service;
		} else if (!written && in_section && strcasecmp(word, "block") == 0 && number == b->number) {
			fprintf(out, "block %d %s\n", b->number, text);
			written = 1;
			continue;
		}
		fputs(line, out);
		if (line[strlen(line) - 1] != '\n')
			fputc('\n', out);
	}
	if (!written)
		fprintf(out, "block %d %s\n", b->number, text);
	fclose(in);
	if (fclose(out) != 0 || rename(temp, path) != 0) {
		remove(temp);
		return 0;
	}
	return 1;
}

/* ---- commands ---- */

static int reply(uint8_t *out, const uint8_t *data, int length, int sw1, int sw2)
{
	if (length > 0)
		memcpy(out, data, length);
	out[length] = (uint8_t)sw1;
	out[length + 1] = (uint8_t)sw2;
	return length + 2;
}

static int felica_may(int service, int write)
{
	/* Service attribute: bit 0 set = no key needed; bit 1 set = read only. */
	return (service & 1) && !(write && (service & 2));
}

/* Answers one APDU into out (room for BLOCK * 8 + 2 bytes at least); the reply's length. */
static int answer(connection *k, card *c, const uint8_t *in, int length, uint8_t *out)
{
	int p1, p2, number;
	block *b;
	if (length < 4)
		return reply(out, NULL, 0, 0x67, 0x00);
	if (in[0] != 0xFF)
		return reply(out, NULL, 0, 0x6E, 0x00);
	p1 = in[2];
	p2 = in[3];
	switch (in[1]) {
	case 0xCA: /* GET DATA */
		if (p1 == 0x00)
			return reply(out, c->id, c->id_length, 0x90, 0x00);
		if (p1 == 0xF3) {
			uint8_t type = (uint8_t)c->type;
			return reply(out, &type, 1, 0x90, 0x00);
		}
		return reply(out, NULL, 0, 0x6A, 0x81);
	case 0xA4: /* SELECT FILE: FeliCa service */
		if (c->type != FELICA)
			return reply(out, NULL, 0, 0x6A, 0x81);
		if (length < 7 || in[4] != 2)
			return reply(out, NULL, 0, 0x67, 0x00);
		{
			int service = in[5] | in[6] << 8, i;
			for (i = 0; i < c->service_count; i++) {
				if (c->services[i] == service) {
					k->service = service;
					return reply(out, NULL, 0, 0x90, 0x00);
				}
			}
			k->service = -1;
			return reply(out, NULL, 0, 0x6A, 0x82);
		}
	case 0x82: /* LOAD KEYS */
		if (length < 11 || in[4] != 6)
			return reply(out, NULL, 0, 0x67, 0x00);
		if (p2 > 1)
			return reply(out, NULL, 0, 0x6A, 0x86);
		memcpy(reader_keys[p2], in + 5, 6);
		reader_key_loaded[p2] = 1;
		return reply(out, NULL, 0, 0x90, 0x00);
	case 0x86: /* GENERAL AUTHENTICATE: MIFARE Classic */
		if (c->type != MIFARE)
			return reply(out, NULL, 0, 0x6A, 0x81);
		if (length < 10 || in[4] != 5 || in[5] != 0x01)
			return reply(out, NULL, 0, 0x67, 0x00);
		{
			int sector = sector_of(in[6] << 8 | in[7]);
			int key_type = in[8], slot = in[9];
			k->sector = -1;
			if ((key_type != 0x60 && key_type != 0x61) || slot > 1 || !reader_key_loaded[slot] || sector >= 40)
				return reply(out, NULL, 0, 0x63, 0x00);
			if (memcmp(reader_keys[slot], c->keys[sector][key_type == 0x61], 6) != 0)
				return reply(out, NULL, 0, 0x63, 0x00);
			k->sector = sector;
			return reply(out, NULL, 0, 0x90, 0x00);
		}
	case 0xB0: /* READ BINARY */
		number = p1 << 8 | p2;
		if (c->type == FELICA) {
			if (k->service < 0 || !felica_may(k->service, 0))
				return reply(out, NULL, 0, 0x69, 0x82);
			if ((b = find_block(c, k->service, number)) == NULL)
				return reply(out, NULL, 0, 0x6A, 0x82);
			return reply(out, b->data, BLOCK, 0x90, 0x00);
		}
		if (c->type == MIFARE) {
			static const uint8_t zeros[BLOCK];
			if (number > 255)
				return reply(out, NULL, 0, 0x6A, 0x82);
			if (k->sector < 0 || k->sector != sector_of(number))
				return reply(out, NULL, 0, 0x69, 0x82);
			b = find_block(c, -1, number);
			return reply(out, b != NULL ? b->data : zeros, BLOCK, 0x90, 0x00);
		}
		return reply(out, NULL, 0, 0x6D, 0x00);
	case 0xD6: /* UPDATE BINARY */
		{
			int data_length = length > 4 ? in[4] : 0, count = 1, i;
			const uint8_t *data = in + 5;
			int numbers[8];
			if (length < 5 + data_length)
				return reply(out, NULL, 0, 0x67, 0x00);
			if (c->type == FELICA && (p1 & 0x80)) {
				/* Block list: p2 elements, then the data. */
				const uint8_t *end = in + 5 + data_length;
				count = p2;
				if (count < 1 || count > 8)
					return reply(out, NULL, 0, 0x6A, 0x86);
				for (i = 0; i < count; i++) {
					if (data >= end)
						return reply(out, NULL, 0, 0x67, 0x00);
					if (data[0] & 0x80) {
						numbers[i] = data[1];
						data += 2;
					} else {
						numbers[i] = data[1] | data[2] << 8;
						data += 3;
					}
				}
				data_length = (int)(end - data);
			} else if (c->type == FELICA || c->type == MIFARE) {
				numbers[0] = p1 << 8 | p2;
			} else {
				return reply(out, NULL, 0, 0x6D, 0x00);
			}
			if (data_length < 0 || data_length > BLOCK * count)
				return reply(out, NULL, 0, 0x67, 0x00);
			if (c->type == FELICA && (k->service < 0 || !felica_may(k->service, 1)))
				return reply(out, NULL, 0, 0x69, 0x82);
			for (i = 0; i < count; i++) {
				block written;
				int from = i * BLOCK, n = data_length - from;
				if (c->type == MIFARE && (numbers[i] > 255 || k->sector != sector_of(numbers[i])))
					return reply(out, NULL, 0, 0x69, 0x82);
				memset(&written, 0, sizeof(written));
				written.service = c->type == FELICA ? k->service : -1;
				written.number = numbers[i];
				if (n > BLOCK)
					n = BLOCK;
				if (n > 0)
					memcpy(written.data, data + from, n);
				if (!save_block(c, &written))
					return reply(out, NULL, 0, 0x65, 0x81);
			}
			return reply(out, NULL, 0, 0x90, 0x00);
		}
	}
	return reply(out, NULL, 0, 0x6D, 0x00);
}

/* ---- PC/SC ---- */

uint32_t SCardEstablishContext(uint32_t scope, void *reserved1, void *reserved2, intptr_t *context)
{
	int i;
	if (context == NULL)
		return SCARD_E_INVALID_PARAMETER;
	if (scope > 2)
		return SCARD_E_INVALID_VALUE;
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_HANDLES && contexts[i]; i++)
		;
	if (i < MAX_HANDLES)
		contexts[i] = 1;
	pthread_mutex_unlock(&lock);
	if (i == MAX_HANDLES)
		return SCARD_E_INVALID_VALUE;
	*context = CONTEXT_TAG + i;
	return SCARD_S_SUCCESS;
}

uint32_t SCardReleaseContext(intptr_t context)
{
	uint32_t result = SCARD_E_INVALID_HANDLE;
	pthread_mutex_lock(&lock);
	if (valid_context(context)) {
		contexts[context - CONTEXT_TAG] = 0;
		result = SCARD_S_SUCCESS;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

/* Unicode: the reader names as a UTF-16 multi-string; *length counts characters. */
uint32_t SCardListReaders(intptr_t context, const void *groups, uint16_t *readers, uint32_t *length)
{
	uint32_t needed = sizeof(reader_name) + 1, i;
	if (!valid_context(context))
		return SCARD_E_INVALID_HANDLE;
	if (length == NULL)
		return SCARD_E_INVALID_PARAMETER;
	if (readers == NULL) {
		*length = needed;
		return SCARD_S_SUCCESS;
	}
	if (*length < needed) {
		*length = needed;
		return SCARD_E_INSUFFICIENT_BUFFER;
	}
	for (i = 0; i < sizeof(reader_name); i++)
		readers[i] = (uint16_t)(unsigned char)reader_name[i];
	readers[needed - 1] = 0;
	*length = needed;
	return SCARD_S_SUCCESS;
}

static int is_our_reader(const uint16_t *name)
{
	size_t i;
	if (name == NULL)
		return 0;
	for (i = 0; i < sizeof(reader_name); i++)
		if (name[i] != (uint16_t)(unsigned char)reader_name[i])
			return 0;
	return 1;
}

static int any_connection(void)
{
	int i;
	for (i = 0; i < MAX_HANDLES; i++)
		if (connections[i].open)
			return 1;
	return 0;
}

/* Fills each dwEventState; 1 when any differs from what the caller knew. */
static int reader_states(SCARD_READERSTATEW *states, uint32_t count)
{
	uint32_t i, state;
	int changed = 0;
	pthread_mutex_lock(&lock);
	state = card_present() ? SCARD_STATE_PRESENT | (any_connection() ? SCARD_STATE_INUSE : 0) : SCARD_STATE_EMPTY;
	pthread_mutex_unlock(&lock);
	for (i = 0; i < count; i++) {
		uint32_t now = is_our_reader(states[i].szReader) ? state : SCARD_STATE_UNKNOWN;
		uint32_t known = states[i].dwCurrentState & 0xFFFF & ~SCARD_STATE_CHANGED;
		states[i].cbAtr = 0;
		if (now != known) {
			states[i].dwEventState = now | SCARD_STATE_CHANGED;
			changed = 1;
		} else {
			states[i].dwEventState = now;
		}
	}
	return changed;
}

uint32_t SCardGetStatusChange(intptr_t context, uint32_t timeout, SCARD_READERSTATEW *states, uint32_t count)
{
	struct timespec start, now;
	if (!valid_context(context))
		return SCARD_E_INVALID_HANDLE;
	if (states == NULL && count > 0)
		return SCARD_E_INVALID_PARAMETER;
	clock_gettime(CLOCK_MONOTONIC, &start);
	for (;;) {
		long long waited;
		if (count > 0 && reader_states(states, count))
			return SCARD_S_SUCCESS;
		clock_gettime(CLOCK_MONOTONIC, &now);
		waited = (now.tv_sec - start.tv_sec) * 1000LL + (now.tv_nsec - start.tv_nsec) / 1000000;
		if (timeout != INFINITE && waited >= timeout)
			return SCARD_E_TIMEOUT;
		usleep(20000);
	}
}

uint32_t SCardConnect(intptr_t context, const uint16_t *reader, uint32_t share, uint32_t protocols, intptr_t *handle, uint32_t *active)
{
	card c;
	int i;
	if (!valid_context(context))
		return SCARD_E_INVALID_HANDLE;
	if (handle == NULL || active == NULL)
		return SCARD_E_INVALID_PARAMETER;
	if (!is_our_reader(reader))
		return SCARD_E_UNKNOWN_READER;
	if (!(protocols & SCARD_PROTOCOL_T1))
		return SCARD_E_PROTO_MISMATCH;
	if (!load_card(&c))
		return SCARD_W_REMOVED_CARD;
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_HANDLES && connections[i].open; i++)
		;
	if (i < MAX_HANDLES) {
		connections[i].open = 1;
		connections[i].service = -1;
		connections[i].sector = -1;
	}
	pthread_mutex_unlock(&lock);
	if (i == MAX_HANDLES)
		return SCARD_E_INVALID_VALUE;
	*handle = CARD_TAG + i;
	*active = SCARD_PROTOCOL_T1;
	return SCARD_S_SUCCESS;
}

uint32_t SCardDisconnect(intptr_t handle, int32_t disposition)
{
	uint32_t result = SCARD_E_INVALID_HANDLE;
	connection *k;
	pthread_mutex_lock(&lock);
	if ((k = find_connection(handle)) != NULL) {
		k->open = 0;
		result = SCARD_S_SUCCESS;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

uint32_t SCardTransmit(intptr_t handle, const SCARD_IO_REQUEST *send_pci, const uint8_t *send, int32_t send_length,
	SCARD_IO_REQUEST *receive_pci, uint8_t *receive, int32_t *receive_length)
{
	static card c;
	uint8_t out[BLOCK * 8 + 2];
	int length;
	connection *k;
	if (send_pci == NULL || send == NULL || send_length <= 0 || receive == NULL || receive_length == NULL)
		return SCARD_E_INVALID_PARAMETER;
	if (send_pci->dwProtocol != SCARD_PROTOCOL_T1)
		return SCARD_E_PROTO_MISMATCH;
	pthread_mutex_lock(&lock);
	if ((k = find_connection(handle)) == NULL) {
		pthread_mutex_unlock(&lock);
		return SCARD_E_INVALID_HANDLE;
	}
	if (!load_card(&c)) {
		pthread_mutex_unlock(&lock);
		return SCARD_W_REMOVED_CARD;
	}
	length = answer(k, &c, send, send_length, out);
	pthread_mutex_unlock(&lock);
	if (*receive_length < length) {
		*receive_length = length;
		return SCARD_E_INSUFFICIENT_BUFFER;
	}
	memcpy(receive, out, length);
	*receive_length = length;
	return SCARD_S_SUCCESS;
}

uint32_t SCardControl(intptr_t handle, uint32_t code, const uint8_t *in, int32_t in_length,
	uint8_t *out, int32_t out_length, int32_t *returned)
{
	static const char serial[] = READER_SERIAL;
	connection *k;
	pthread_mutex_lock(&lock);
	k = find_connection(handle);
	pthread_mutex_unlock(&lock);
	if (k == NULL)
		return SCARD_E_INVALID_HANDLE;
	if (returned == NULL)
		return SCARD_E_INVALID_PARAMETER;
	if (code != 0x3136B0u || in == NULL || in_length != 2 || in[0] != 0xC0 || in[1] != 0x08)
		return SCARD_E_UNSUPPORTED_FEATURE;
	if (out == NULL || out_length < (int32_t)sizeof(serial))
		return SCARD_E_INSUFFICIENT_BUFFER;
	memcpy(out, serial, sizeof(serial));
	*returned = sizeof(serial);
	return SCARD_S_SUCCESS;
}
