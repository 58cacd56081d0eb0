/*
 * Stand-in for the installed updater library (PELVOVANUpdate.dll) that PbResource's
 * LanguageLoader calls. Built by gcc into libPELVOVANUpdate.so during the build.
 * GetLanguage returns LanguageLoader's LANG_SUPPORT number for the language of the POSIX
 * locale (LC_ALL, else LC_MESSAGES, else LANG, read at each call); 0 when none fits.
 */
#include <stdlib.h>
#include <string.h>

static const char *const LANGUAGES[] =
{
    "en", "zh_CN", "zh_TW", "de", "ko", "es", "ru", "it", "ja", "fr", "nl", "pl", "pt_BR"
};

static const char *GetLocale(void)
{
    static const char *const names[] = { "LC_ALL", "LC_MESSAGES", "LANG" };
    size_t i;
    for (i = 0; i < sizeof(names) / sizeof(names[0]); i++)
    {
        const char *value = getenv(names[i]);
        if (value != NULL && value[0] != '\0')
        {
            return value;
        }
    }
    return "";
}

int GetLanguage(void)
{
    const char *locale = GetLocale();
    size_t length = strcspn(locale, ".@");
    size_t languageLength = strcspn(locale, "_.@");
    size_t i;
    for (i = 0; i < sizeof(LANGUAGES) / sizeof(LANGUAGES[0]); i++)
    {
        const char *name = LANGUAGES[i];
        /* zh and pt are told apart by their territory; the others by the language alone. */
        size_t wanted = strchr(name, '_') != NULL ? length : languageLength;
        if (strlen(name) == wanted && strncmp(locale, name, wanted) == 0)
        {
            return (int)i + 1;
        }
    }
    return 0;
}
