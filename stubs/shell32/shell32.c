/*
 * Stand-in for Windows' shell32.dll, for running GarvidorSetup.exe and Uninstall.exe under Mono
 * on a host without the Windows shell. Both programs call SHChangeNotify to ask the shell to
 * refresh its file associations; there is no shell here to refresh, so this only reports the
 * event on stderr. Built as libshell32.so, where Mono looks for "shell32.dll".
 */
#include <stdio.h>

#define SHCNE_ASSOCCHANGED 0x08000000u

void SHChangeNotify(unsigned int wEventId, unsigned int uFlags, void *dwItem1, void *dwItem2)
{
    (void)uFlags;
    (void)dwItem1;
    (void)dwItem2;
    if (wEventId == SHCNE_ASSOCCHANGED)
        fprintf(stderr, "SHChangeNotify: SHCNE_ASSOCCHANGED\n");
    else
        fprintf(stderr, "SHChangeNotify: event 0x%08x\n", wEventId);
}
