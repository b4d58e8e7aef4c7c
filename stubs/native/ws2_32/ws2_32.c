/*
 * Stand-in for the ws2_32.dll (Windows Sockets) function Landero.Network calls, inet_addr, under
 * Mono on Linux; mapped by the dllmap config shipped beside Landero.Network.
 * inet_addr reads an IPv4 address in dotted form ("192.0.2.2"; also the shorter forms "a.b.c",
 * "a.b" and "a", and octal or hexadecimal parts, as Windows reads them) and gives it in network
 * byte order; text that is no address gives INADDR_NONE (0xFFFFFFFF).
 * Built by the build (Directory.Build.targets, <NativeStub Include="ws2_32" />):
 *   gcc -shared -fPIC -O2 -o libws2_32.so ws2_32.c
 */
#include <arpa/inet.h>
#include <stddef.h>
#include <stdint.h>

uint32_t inet_addr(const char *cp)
{
	struct in_addr address;
	if (cp == NULL || !inet_aton(cp, &address))
		return INADDR_NONE;
	return address.s_addr;
}
