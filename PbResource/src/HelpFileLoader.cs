/*
 * Picks the help file path for the current language from the help path document that FileLoader
 * builds when this loader is constructed.
 */
using System;
using System.Xml;

namespace PbResource
{
    public class HelpFileLoader
    {
        private const string FILEPATH_XPATH = "PbHelpPath/FilePathList";
        private const string HELP_FILE_DEFAULT = @"Help\vms.chm";
        private const string ATTRIBUTES_LANG = "Lang";

        private FileLoader loader;
        private XmlDocument doc;
        public HelpFileLoader()
        {
            loader = new FileLoader();
            doc = loader.GetHelpPathXml();
        }

        public string GetHelpPath()
        {
            string culture = LanguageLoader.GetLanguageName();
            XmlNode listNode = doc.SelectSingleNode(FILEPATH_XPATH);
            foreach (XmlNode node in listNode)
            {
                // Returns the first entry whose Lang attribute is a prefix of the lowercased
                // language name, so "zh-tw" would match an earlier Lang="zh"; with no match the
                // relative default under Help is returned.
                if (culture.ToLower().StartsWith(node.Attributes[ATTRIBUTES_LANG].Value))
                {
                    return node.InnerText;
                }
            }
            return HELP_FILE_DEFAULT;
        }
    }
}
