/* Stand-in for kernel32's LocaleNameToLCID under Mono on Linux: the locale identifier of a locale name
 * ("en", "de-DE", ...; compared case-insensitively), 0 for a name it does not know, as on Windows.
 * The name crosses as UTF-16 (CharSet.Unicode). Neutral names give the primary language identifier. */
#include <stdint.h>
#include <string.h>
#include <strings.h>

typedef uint16_t wch;

static const struct { const char *name; int lcid; } locales[] = {
    { "da", 0x0006 }, { "da-dk", 0x0406 }, { "de", 0x0007 }, { "de-at", 0x0C07 }, { "de-ch", 0x0807 }, { "de-de", 0x0407 },
    { "en", 0x0009 }, { "en-au", 0x0C09 }, { "en-ca", 0x1009 }, { "en-gb", 0x0809 }, { "en-us", 0x0409 },
    { "es", 0x000A }, { "es-es", 0x0C0A }, { "es-mx", 0x080A }, { "fi", 0x000B }, { "fi-fi", 0x040B },
    { "fr", 0x000C }, { "fr-be", 0x080C }, { "fr-ca", 0x0C0C }, { "fr-ch", 0x100C }, { "fr-fr", 0x040C },
    { "it", 0x0010 }, { "it-it", 0x0410 }, { "ja", 0x0011 }, { "ja-jp", 0x0411 }, { "ko", 0x0012 }, { "ko-kr", 0x0412 },
    { "nb", 0x0014 }, { "nb-no", 0x0414 }, { "nl", 0x0013 }, { "nl-be", 0x0813 }, { "nl-nl", 0x0413 },
    { "pl", 0x0015 }, { "pl-pl", 0x0415 }, { "pt", 0x0016 }, { "pt-br", 0x0416 }, { "pt-pt", 0x0816 },
    { "ru", 0x0019 }, { "ru-ru", 0x0419 }, { "sv", 0x001D }, { "sv-se", 0x041D },
    { "zh", 0x0004 }, { "zh-cn", 0x0804 }, { "zh-tw", 0x0404 },
};

int LocaleNameToLCID(const wch *name, unsigned int flags)
{
    char buf[32];
    size_t i, n = 0;
    (void)flags;
    if (!name) return 0;
    while (name[n]) {
        if (n + 1 >= sizeof buf || name[n] > 0x7F) return 0;
        buf[n] = (char)name[n];
        n++;
    }
    buf[n] = 0;
    for (i = 0; i < sizeof locales / sizeof locales[0]; i++)
        if (strcasecmp(buf, locales[i].name) == 0) return locales[i].lcid;
    return 0;
}
