/* Stand-in for kernel32's Sleep, which EmailFiler (part 004, ProcessManager.ProcessBatches) calls while a batch waits on
 * the user or an error, for code run under Mono on Linux, where there is no kernel32: the calling thread is suspended
 * for the given milliseconds. */
#include <stdint.h>
#include <time.h>

void Sleep(uint32_t milliseconds)
{
    struct timespec wait = { milliseconds / 1000, (long)(milliseconds % 1000) * 1000000L };
    while (nanosleep(&wait, &wait) != 0)
        ;
}
