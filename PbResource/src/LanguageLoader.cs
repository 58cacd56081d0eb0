using System.Windows.Markup;
using System.Windows;
using System.Runtime.InteropServices;

namespace PbResource
{
    /// <summary>
    /// Provides the current language name and the date and time formats.
    /// </summary>
    public class LanguageLoader
    {
        private const string PELVOVANUpdate_dll = "PELVOVANUpdate.dll";
        private static string m_LanguageName = string.Empty;


        /// <summary>
        /// Numbering must match the integer returned by the native GetLanguage. NONE is 0 and each
        /// following member is one more, so inserting or reordering members shifts every later
        /// value.
        /// </summary>
        private enum LANG_SUPPORT :int
        {
            NONE = 0,
            SP_ENG,
            SP_CHN,
            SP_CHW,
            SP_DEU,
            SP_KOR,
            SP_ESP,
            SP_RUS,  
            SP_ITA,
            SP_JPN,
            SP_FRA,
            SP_NLD,
            SP_POL,
            SP_PTB
        }

        /// <summary>
        /// Gets the culture information of the current culture.
        /// </summary>
        /// <returns>The name of the current culture</returns>
        public static string GetLanguageName()
        {
            // The name is cached only once it is set. NONE or an unknown value leaves it empty, so
            // the native call repeats on each later call.
            if (string.IsNullOrEmpty(m_LanguageName))
            {
                int langVal  = VUL_GetLanguage();
                // These names feed CultureInfo in StringLoader and the Lang prefix match in
                // HelpFileLoader.
                switch ((LANG_SUPPORT)langVal)
                {
                    case LANG_SUPPORT.SP_CHN:
                        m_LanguageName = "zh-cn";
                        break;
                    case LANG_SUPPORT.SP_CHW:
                        m_LanguageName = "zh-tw";
                        break;
                    case LANG_SUPPORT.SP_DEU:
                        m_LanguageName = "de";
                        break;
                    case LANG_SUPPORT.SP_ENG:
                        m_LanguageName = "en";
                        break;
                    case LANG_SUPPORT.SP_ESP:
                        m_LanguageName = "es";
                        break;
                    case LANG_SUPPORT.SP_FRA:
                        m_LanguageName = "fr";
                        break;
                    case LANG_SUPPORT.SP_ITA:
                        m_LanguageName = "it";
                        break;
                    case LANG_SUPPORT.SP_JPN:
                        m_LanguageName = "ja";
                        break;
                    case LANG_SUPPORT.SP_KOR:
                        m_LanguageName = "ko";
                        break;
                    case LANG_SUPPORT.SP_NLD:
                        m_LanguageName = "nl";
                        break;
                    case LANG_SUPPORT.SP_POL:
                        m_LanguageName = "pl";
                        break;
                    case LANG_SUPPORT.SP_PTB:
                        m_LanguageName = "pt-br";
                        break;
                    case LANG_SUPPORT.SP_RUS:
                        m_LanguageName = "ru";
                        break;
                    default:
                        break;
                }
            }
            return m_LanguageName;
        }

        /// <summary>
        /// The DLL is loaded on the first call. If it cannot be found, GetLanguageName throws
        /// DllNotFoundException.
        /// </summary>
        [DllImport(PELVOVANUpdate_dll, CharSet = CharSet.Unicode, EntryPoint = "GetLanguage")]
        private static extern int VUL_GetLanguage();

        /// <summary>
        /// Gets the format string.
        /// </summary>
        /// <returns>format string of the current culture is a long date string.</returns>
        public static string GetLanguageLongDateFormateString()
        {
            // These formats follow the thread's current culture, not the language chosen by
            // GetLanguageName, so the two can differ.
            return System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern;
        }

        /// <summary>
        /// Gets the format string.
        /// </summary>
        /// <returns>format string of the current culture is a long time string.</returns>
        public static string GetLanguageLongTimeFormateString()
        {
            return System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
        }
        /// <summary>
        /// Gets the format string.
        /// </summary>
        /// <returns>format string of the current culture is a short date string.</returns>
        public static string GetLanguageShortDateFormateString()
        {
            return System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
        }

        /// <summary>
        /// Gets the format string.
        /// </summary>
        /// <returns>format string of the current culture is a short time string.</returns>
        public static string GetLanguageShortTimeFormateString()
        {
            return System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
        }

        /// <summary>
        /// Gets the DateSeparator 
        /// </summary>
        /// <returns>DateSeparator of the current culture is a short date string.</returns>
        public static string GetLanguageDateSeparator()
        {
            return System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator;
        }

    }
}
