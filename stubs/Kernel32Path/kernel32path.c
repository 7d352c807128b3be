/* Stand-in for kernel32's GetLongPathName, which the add-in library (part 046, FileUtil.IsWorkSiteDocument) calls to
 * compare a document's path with the one in its profile, for code run under Mono on Linux, where there is no kernel32
 * and no 8.3 short names: every path is already in its long form, so the path is copied, with '\' as Windows writes
 * the separators (so "/tmp/a.doc" and "\tmp\a.doc" compare equal afterwards). As on Windows, it
 * returns the length copied, or the buffer size needed (with the terminating NUL) when the buffer is too small, and 0
 * for no path. Strings are UTF-8 (Mono's marshalling of CharSet.Auto here). */
#include <stdint.h>
#include <string.h>

uint32_t GetLongPathName(const char *short_path, char *long_path, uint32_t size)
{
    if (short_path == NULL || *short_path == '\0')
        return 0;
    size_t length = strlen(short_path);
    if (long_path == NULL || size <= length)
        return (uint32_t)length + 1;
    memcpy(long_path, short_path, length + 1);
    for (char *c = long_path; *c; c++)
        if (*c == '/')
            *c = '\\';
    return (uint32_t)length;
}
