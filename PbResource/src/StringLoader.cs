/*
 * Looks up localized strings in file-based resources in the StringTables folder under the
 * application base directory, using the culture LanguageLoader reports when a loader is
 * constructed. A shared instance is created lazily through GlobalStringLoader, and
 * StringLoaderConverter lets a binding fetch a string by passing the resource key as
 * ConverterParameter.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Data;

namespace PbResource
{
    public class StringLoader
    {
        private ResourceManager m_ResourceManager;
        private CultureInfo m_CulInfo;

        public StringLoader()
        {
            // The base name "stringtable" selects files such as stringtable.resources and
            // stringtable.ja.resources in that folder; lookups fall back from the culture to its
            // parents and then to the neutral file.
            m_ResourceManager = ResourceManager.CreateFileBasedResourceManager("stringtable", AppDomain.CurrentDomain.BaseDirectory + @"StringTables", null);
            // The culture is fixed here, so later changes to the language setting do not affect an
            // existing instance, including the shared one.
            m_CulInfo = new CultureInfo(LanguageLoader.GetLanguageName());
        }

        public StringLoader GetStringLoader
        {
            get { return this; }
        }

        public string GetString(string param)
        {
            try
            {
                string Str = m_ResourceManager.GetString(param, m_CulInfo);
                if (!string.IsNullOrEmpty(Str))
                {
                    // Carriage returns are stripped, so "\r\n" in an entry becomes "\n". An empty
                    // or absent entry returns null.
                    return Str.Replace("\r", "");
                }
            }
            catch (Exception ex)
            {
                // Failures are shown to the user in a message box and then rethrown, so the caller
                // still receives the exception.
                MessageBox.Show(ex.ToString());
                throw ex;
            }
            return null;
        }

        public string GetString(string param, string lang)
        {
            try
            {
                string Str;
                // A new CultureInfo is built on each call from lang; an unknown culture name
                // throws and goes through the same message box and rethrow.
                CultureInfo CulInfo = new CultureInfo(lang);
                Str = m_ResourceManager.GetString(param, CulInfo);
                if (!string.IsNullOrEmpty(Str))
                {
                    return Str.Replace("\r", "");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                throw ex;
            }
            return null;
        }

        /// <summary>
        /// 日本語はかっこを含いているので、
        /// ここは、かっこのない「はい」の文字を返す
        /// </summary>
        /// <returns></returns>
        public string GetHai()
        {
            string result = GetString("PB_CMMN_YES");
            if (string.IsNullOrEmpty(result))
            {
                return string.Empty;
            }
            
            // Example: "Yes(_Y)" gives index1 3 and index2 6, so len is 4 and Substring(0, 3)
            // returns "Yes"; the cut removes len characters from the end, so it yields the text
            // before the bracket only when the bracketed part ends the string.
            int index1 = result.IndexOf('(');
            int index2 = result.IndexOf(')');
            if (-1 < index1 && -1 < index2)
            {
                int len = index2 - index1 + 1;
                return result.Substring(0, result.Length - len);
            }

            // Without a bracket pair, underscores are removed instead, so "_Yes" becomes "Yes";
            // the bracket branch above keeps any underscores outside the brackets.
            return result.Replace("_", "");
        }

        /// <summary>
        /// 日本語はかっこを含いているので、
        /// ここは、かっこのない「いいえ」の文字を返す
        /// </summary>
        /// <returns></returns>
        public string GetIie()
        {
            string result = GetString("PB_CMMN_NO");
            if (string.IsNullOrEmpty(result))
            {
                return string.Empty;
            }

            int index1 = result.IndexOf('(');
            int index2 = result.IndexOf(')');
            if (-1 < index1 && -1 < index2)
            {
                int len = index2 - index1 + 1;
                return result.Substring(0, result.Length - len);
            }

            return result.Replace("_", "");
        }

        private static StringLoader m_globalStringLoader = null;

        /// <summary>
        /// Gets GlobalStringLoader by its name
        /// </summary>
        public static StringLoader GlobalStringLoader
        {
            get
            {
                // Created on first access; every caller then shares this one instance and its
                // culture.
                if (m_globalStringLoader == null)
                {
                    m_globalStringLoader = new StringLoader();
                }
                return m_globalStringLoader;
            }
        }
    }

    /// <summary>
    /// This class implements converter interface which includes the methods to get string.
    /// </summary>
    public class StringLoaderConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string Str = parameter as string;
            // value must be a StringLoader, typically reached through the GetStringLoader
            // property, which returns the instance itself for use as a binding path; parameter
            // must be a string key, otherwise ArgumentException is thrown.
            StringLoader loader = (StringLoader)value;
            if (Str != null)
            {
                return loader.GetString(Str);
            }
            else
            {
                throw new ArgumentException("parameter not a string");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
