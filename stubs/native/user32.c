/* Stand-in for User32.dll ShowWindow, called by Listen and Review to show the message pop-up
   without activating it. Mono's Windows Forms has no Win32 window behind a handle, so this only
   answers as the real call does (nonzero when a handle was given) and the code after the call runs;
   the pop-up itself is not shown. */
#include <stdint.h>

int ShowWindow(intptr_t hwnd, short cmdShow)
{
    return hwnd != 0;
}
