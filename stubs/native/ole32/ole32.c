/*
 * Stand-in for ole32.dll (Windows COM/OLE API) under Mono on Linux; mapped by the dllmap config
 * shipped beside Landero.WinControl, the one assembly that calls it. It holds the one function
 * the repo calls through DllImport("ole32"): OleDraw, used to copy the web browser control's
 * page into a bitmap. There is no OLE object to draw here (the IE ActiveX control has no host on
 * Linux), so it draws nothing and answers E_NOTIMPL; the caller then keeps a blank bitmap.
 * Built by the build (Directory.Build.targets, <NativeStub Include="ole32" />):
 *   gcc -shared -fPIC -O2 -o libole32.so ole32.c
 */
#include <stdint.h>

#define E_NOTIMPL ((int32_t)0x80004001)

int32_t OleDraw(void *unknown, int32_t aspect, void *hdc, void *bounds)
{
	(void)unknown;
	(void)aspect;
	(void)hdc;
	(void)bounds;
	return E_NOTIMPL;
}
