/* Stand-in for kernel32's Sleep, which EmailFiler (part 004, ProcessManager.ProcessBatches) calls while a batch waits on
 * the user or an error, and for its GetCurrentThreadId, which the Outlook add-in's filing pane (part 005,
 * WindowsHook.InstallHook) asks for its keyboard hook, for code run under Mono on Linux, where there is no kernel32:
 * the calling thread is suspended for the given milliseconds; the calling thread's id is the system's. */
#define _GNU_SOURCE
#include <stdint.h>
#include <time.h>
#include <unistd.h>
#include <sys/syscall.h>

void Sleep(uint32_t milliseconds)
{
    struct timespec wait = { milliseconds / 1000, (long)(milliseconds % 1000) * 1000000L };
    while (nanosleep(&wait, &wait) != 0)
        ;
}

int32_t GetCurrentThreadId(void)
{
    return (int32_t)syscall(SYS_gettid);
}
