/* Stand-in for the Windows sound device library winmm.dll under Mono.
 * Only the four functions that SoundPlayer and VideoPlayer call: nothing is
 * played, and the volume set is the volume read back. */

static unsigned int volume = 0xFFFFFFFFu;

int PlaySound(const char *name, int module, int flags)
{
    return 1;
}

int waveOutGetVolume(void *device, unsigned int *value)
{
    *value = volume;
    return 0;
}

int waveOutSetVolume(void *device, unsigned int value)
{
    volume = value;
    return 0;
}

int mciSendStringA(const char *command, char *result, unsigned int length, void *callback)
{
    return 0;
}
