/* Stand-in for winmm.dll (Windows multimedia): PlaySound and the aux volume calls that
   AlertRecharge declares. This machine has no sound device: PlaySound reports success when the
   named file can be opened, as the real call does, and plays nothing. */
#include <stdio.h>
#include <stdint.h>

int64_t PlaySound(const char *name, int module, int flags)
{
    FILE *f = name ? fopen(name, "rb") : NULL;
    if (!f) return 0;
    fclose(f);
    return 1;
}

int64_t auxSetVolume(int device, int64_t *volume) { return 0; }

int64_t auxGetVolume(int device, int64_t *volume) { if (volume) *volume = 0; return 0; }
