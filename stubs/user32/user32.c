/* Stand-in for the Windows library user32.dll under Mono on Linux, built by user32.csproj into
   libuser32.so, which Mono loads for DllImport("user32.dll"). It holds the two calls that
   TraceOut (027, Framework/UTrace/TraceOut.cs) makes, answering as Windows does when no trace
   viewer is running: there are no windows here, so FindWindow finds none, and TraceOut then
   sends nothing. */
#include <stddef.h>

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    return NULL;
}

int SendMessage(void *hwnd, int wMsg, int wParam, void *lParam)
{
    return 0;
}
