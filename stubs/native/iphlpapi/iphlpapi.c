/*
 * Stand-in for the iphlpapi.dll (IP Helper) function Landero.Network calls, SendARP, under Mono
 * on Linux; mapped by the dllmap config shipped beside Landero.Network.
 * SendARP(DestIP, SrcIP, pMacAddr, PhyAddrLen) gives the hardware address of an IPv4 address
 * (network byte order) as Linux knows it, without sending anything:
 *   - an address of this machine: the address of the interface holding it (getifaddrs), read
 *     from /sys/class/net/<interface>/address (the loopback interface's is all zeros);
 *   - another machine: its complete entry in the kernel's neighbour table, /proc/net/arp.
 * Answers as Windows does: NO_ERROR with the bytes and *PhyAddrLen set to their number;
 * ERROR_BUFFER_OVERFLOW when *PhyAddrLen is too small for the address; ERROR_BAD_NET_NAME when
 * the address is not known. SrcIP is not needed to look an address up.
 * Built by the build (Directory.Build.targets, <NativeStub Include="iphlpapi" />):
 *   gcc -shared -fPIC -O2 -o libiphlpapi.so iphlpapi.c
 */
#include <arpa/inet.h>
#include <ifaddrs.h>
#include <netinet/in.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/socket.h>

#define NO_ERROR 0
#define ERROR_BAD_NET_NAME 67
#define ERROR_INVALID_PARAMETER 87
#define ERROR_BUFFER_OVERFLOW 111
#define MAX_HW_ADDRESS 32
#define ATF_COM 0x02

/* "aa:bb:cc:dd:ee:ff" -> bytes; the number of bytes, or -1 when the text is no address. */
static int parse_hw_address(const char *text, uint8_t *bytes)
{
	int n = 0;
	unsigned int value;
	int used;
	while (n < MAX_HW_ADDRESS && sscanf(text, "%2x%n", &value, &used) == 1) {
		bytes[n++] = (uint8_t) value;
		text += used;
		if (*text != ':')
			break;
		text++;
	}
	return n == 0 ? -1 : n;
}

/* The address of the interface holding the IPv4 address, from sysfs. */
static int local_address(uint32_t ip, uint8_t *bytes)
{
	struct ifaddrs *list, *item;
	int n = -1;
	if (getifaddrs(&list) != 0)
		return -1;
	for (item = list; item != NULL && n < 0; item = item->ifa_next) {
		char name[64], path[128], text[128];
		char *colon;
		FILE *file;
		if (item->ifa_addr == NULL || item->ifa_addr->sa_family != AF_INET)
			continue;
		if (((struct sockaddr_in *) item->ifa_addr)->sin_addr.s_addr != ip)
			continue;
		/* An alias such as "eth0:1" is an address of "eth0". */
		snprintf(name, sizeof name, "%s", item->ifa_name);
		colon = strchr(name, ':');
		if (colon != NULL)
			*colon = '\0';
		snprintf(path, sizeof path, "/sys/class/net/%s/address", name);
		file = fopen(path, "r");
		if (file == NULL)
			continue;
		if (fgets(text, sizeof text, file) != NULL)
			n = parse_hw_address(text, bytes);
		fclose(file);
	}
	freeifaddrs(list);
	return n;
}

/* The complete neighbour-table entry of the IPv4 address. */
static int neighbour_address(uint32_t ip, uint8_t *bytes)
{
	char line[256], address[64], hw[128];
	unsigned int type, flags;
	struct in_addr wanted;
	int n = -1;
	FILE *file = fopen("/proc/net/arp", "r");
	if (file == NULL)
		return -1;
	wanted.s_addr = ip;
	/* The first line names the columns. */
	if (fgets(line, sizeof line, file) != NULL) {
		while (n < 0 && fgets(line, sizeof line, file) != NULL) {
			struct in_addr entry;
			if (sscanf(line, "%63s %x %x %127s", address, &type, &flags, hw) != 4)
				continue;
			if (inet_pton(AF_INET, address, &entry) != 1 || entry.s_addr != wanted.s_addr)
				continue;
			if (flags & ATF_COM)
				n = parse_hw_address(hw, bytes);
		}
	}
	fclose(file);
	return n;
}

uint32_t SendARP(uint32_t DestIP, uint32_t SrcIP, uint8_t *pMacAddr, int32_t *PhyAddrLen)
{
	uint8_t bytes[MAX_HW_ADDRESS];
	int n;
	(void) SrcIP;
	if (pMacAddr == NULL || PhyAddrLen == NULL)
		return ERROR_INVALID_PARAMETER;
	n = local_address(DestIP, bytes);
	if (n < 0)
		n = neighbour_address(DestIP, bytes);
	if (n < 0)
		return ERROR_BAD_NET_NAME;
	if (*PhyAddrLen < n)
		return ERROR_BUFFER_OVERFLOW;
	memcpy(pMacAddr, bytes, (size_t) n);
	*PhyAddrLen = n;
	return NO_ERROR;
}
