/*
 * winmm: a plain stand-in for the sound device of Windows' winmm.dll, which Mono does not have.
 * This is outside code standing in for that library (stubs/, no tests of its own), with only the
 * function the program calls: PlaySound, declared in WaveSoundPlay.cs. It plays nothing: it reads
 * the file it is given and reports each request (file, flags, bytes read) on standard error.
 * Built by winmm.csproj with gcc into libwinmm.so beside BelvoRia.exe.
 */
#include <stdio.h>

int PlaySound(const char *sound, void *module, int flags)
{
    char buf[4096];
    size_t n, total = 0;
    FILE *f = sound ? fopen(sound, "rb") : NULL;
    if (!f) {
        fprintf(stderr, "PlaySound: %s flags 0x%x: cannot be read\n", sound ? sound : "(null)", flags);
        return 0;
    }
    while ((n = fread(buf, 1, sizeof buf, f)) > 0)
        total += n;
    fclose(f);
    fprintf(stderr, "PlaySound: %s flags 0x%x: %zu bytes\n", sound, flags, total);
    return 1;
}
