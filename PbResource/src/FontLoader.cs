/*
 * Keeps one lazily created FontLoader that loads the embedded font white list once, on the first
 * CreateInstance call, and answers whether a font name appears in it.
 */
using System.Xml;

namespace PbResource
{
    public class FontLoader
    {
        private const string FONTNAME_XPATH = "FontList/Font[@Name=\"{0}\"]";
        private XmlDocument m_doc;
        private static FontLoader m_instance;

        private FontLoader()
        {
            FileLoader loader = new FileLoader();
            m_doc = loader.GetFontWhiteListXml();
        }

        public static FontLoader CreateInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FontLoader();
            }
            return m_instance;
        }

        public bool IsInWhiteList(string font)
        {
            if (string.IsNullOrEmpty(font))
            {
                return false;
            }
            if (m_doc == null)
            {
                return false;
            }

            // font white list is read XML
            XmlNode foundNode;
            try
            {
                // The name is placed inside double quotes, so "Arial" becomes
                // FontList/Font[@Name="Arial"], and is matched exactly and case-sensitively; a
                // name containing a double quote breaks the XPath, and the caught exception gives
                // false.
                foundNode = m_doc.SelectSingleNode(string.Format(FONTNAME_XPATH, font));
                if (foundNode != null)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
