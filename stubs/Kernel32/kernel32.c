/* Stand-in for the one Windows kernel32 call GalraLin's NZSystemInternal makes off Windows:
   GetUserDefaultLCID, answered from this machine's locale (LC_ALL, else LANG, e.g. "ko_KR.UTF-8").
   Locales outside the table, and C/POSIX, answer LOCALE_INVARIANT (127).
   GalraLin.csproj builds it with cc into the output as libkernel32.dll.so, the name .NET probes
   for DllImport("kernel32.dll"). */
#include <stdlib.h>
#include <string.h>

static const struct { const char *locale; int lcid; } table[] = {
    { "en_US", 1033 }, { "ko_KR", 1042 }, { "zh_CN", 2052 }, { "zh_SG", 4100 }, { "en_SG", 18441 },
    { "fr_FR", 1036 }, { "en_CA", 4105 }, { "en_GB", 2057 }, { "ja_JP", 1041 }, { "zh_HK", 3076 },
    { "en_HK", 15369 }, { "en_AU", 3081 }, { "ru_RU", 1049 }, { "th_TH", 1054 }, { "de_DE", 1031 },
};

int GetUserDefaultLCID(void)
{
    const char *name = getenv("LC_ALL");
    if (name == NULL || *name == '\0')
        name = getenv("LANG");
    if (name == NULL)
        return 127;

    for (size_t i = 0; i < sizeof(table) / sizeof(table[0]); i++) {
        size_t n = strlen(table[i].locale);
        if (strncmp(name, table[i].locale, n) == 0 && (name[n] == '\0' || name[n] == '.' || name[n] == '@'))
            return table[i].lcid;
    }
    return 127;
}
