/*
 * Reads XML documents embedded in this assembly as manifest resources and, for the help and
 * language lists, adds entries found by scanning folders beside the application. Each XML getter
 * follows the same path: GetReadSource opens the named resource, the whole text is read and parsed
 * into a new XmlDocument, and the reader is closed. The help and language getters then list the
 * files in a folder under the application base directory and pass each path to a node builder,
 * which uses GetShortFileName and a split on dots to pick out the second part of the file name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace PbResource
{
    public class FileLoader
    {
        /// <summary>
        /// Takes the full manifest resource name, including its namespace prefix, and returns a
        /// reader that the caller must close; an IOException while opening gives null.
        /// </summary>
        internal StreamReader GetReadSource(string fileName)
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            //パス指定

            try
            {
                Stream resourceStream = myAssembly.GetManifestResourceStream(fileName);
                StreamReader readStream = new StreamReader(resourceStream);
                return readStream;
            }
            catch (IOException)
            {
                return null;
            }
        }

        public XmlDocument GetSamuraiXPathXml()
        {
            string fileName = "PbResource.SamuraiXPathResource.SamuraiXPath.xml";
            StreamReader reader = GetReadSource(fileName);
            string str = reader.ReadToEnd();
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = str;
            reader.Close();
            reader.Dispose();
            return doc;
        }

        public XmlDocument GetHelpPathXml()
        {
            string fileName = "PbResource.HelpPathResource.HelpPath.xml";
            StreamReader reader = GetReadSource(fileName);
            string str = reader.ReadToEnd();
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = str;
            reader.Close();
            reader.Dispose();

            // The folder scan is best effort: any exception, such as a missing Help folder, is
            // swallowed and the document is returned with only the embedded entries.
            try
            {
                // ヘルプファイルは最新のみ許すので、ここではAll Files*.*を許します
                string filepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Help\");
                string[] files = System.IO.Directory.GetFiles(filepath);
                if (files != null)
                {
                    foreach (string file in files)
                    {
                        // For a path ending in "vms.ja.chm" the builder gives an Item with
                        // Lang="ja" and the full path as its text; "vms.chm" has only two parts
                        // and is skipped.
                        XmlNode newNode = CreateHelpNode(doc, file);
                        if (newNode != null)
                        {
                            // New items go under the first child of the root element, after the
                            // embedded entries, so a reader that takes the first match in document
                            // order sees the embedded entries first.
                            doc.DocumentElement.FirstChild.AppendChild(newNode);
                        }
                    }
                }
            }
            catch
            {
            }
            
            return doc;
        }

        internal XmlDocument GetFontWhiteListXml()
        {
            string fileName = "PbResource.FontWhiteList.FontWhiteList.xml";
            StreamReader reader = GetReadSource(fileName);
            string str = reader.ReadToEnd();
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = str;
            reader.Close();
            reader.Dispose();
            return doc;
        }

        internal XmlDocument GetLanguageNameXml()
        {
            string fileName = "PbResource.LanguageNameResource.LanguageName.xml";
            StreamReader reader = GetReadSource(fileName);
            string str = reader.ReadToEnd();
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = str;
            reader.Close();
            reader.Dispose();

            try
            {
                // StringTablesの言語情報のみを読む
                string filepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"StringTables\");
                // A file named "stringtable.ja.resources" adds an Item whose text is "ja", while a
                // neutral "stringtable.resources" has only two parts and adds nothing; no check is
                // made for a language already listed, so duplicates can appear.
                string[] files = System.IO.Directory.GetFiles(filepath);
                if (files != null)
                {
                    foreach (string file in files)
                    {
                        XmlNode newNode = CreatLanguageNode(doc, file);
                        if (newNode != null)
                        {
                            doc.DocumentElement.FirstChild.AppendChild(newNode);
                        }
                    }
                }
            }
            catch
            {
            }

            return doc;
        }


        /// <summary>
        /// Returns null for a null document, an empty path, a path with no directory separator, or
        /// a file name with fewer than three dot-separated parts; otherwise the new Item is created
        /// but not yet attached.
        /// </summary>
        private static XmlNode CreatLanguageNode(XmlDocument doc, string fileName)
        {
            if (doc == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            // Culture情報を抽出
            string shortFileName = GetShortFileName(fileName);
            if (string.IsNullOrEmpty(shortFileName))
            {
                return null;
            }
            string[] str = shortFileName.Split('.');
            if (str == null || str.Length < 3)
            {
                return null;
            }

            XmlNode newNode = doc.CreateNode(XmlNodeType.Element, "Item", doc.NamespaceURI);
            // str[1] is the part after the first dot, so "a.b.c.d" yields "b", not "c".
            newNode.InnerText = str[1];
            return newNode;
        }

        /// <summary>
        /// Uses the same checks as CreatLanguageNode, but the second name part goes into a Lang
        /// attribute and the element text holds the full path as passed in.
        /// </summary>
        private static XmlNode CreateHelpNode(XmlDocument doc, string fileName)
        {
            if (doc == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            // Culture情報を抽出
            string shortFileName = GetShortFileName(fileName);
            if (string.IsNullOrEmpty(shortFileName))
            {
                return null;
            }
            string[] str = shortFileName.Split('.');
            if (str == null || str.Length < 3)
            {
                return null;
            }

            // Attribute作成
            XmlNode newNode = doc.CreateNode(XmlNodeType.Element, "Item", doc.NamespaceURI);
            XmlAttribute newAtr = doc.CreateAttribute("Lang", doc.NamespaceURI);
            newAtr.Value = str[1];
            newNode.InnerText = fileName;
            newNode.Attributes.Append(newAtr);
            return newNode;
        }

        private static string GetShortFileName(string FullName)
        {
            if (string.IsNullOrEmpty(FullName))
            {
                return string.Empty;
            }

            // ファイル情報
            int index = FullName.LastIndexOf(Path.DirectorySeparatorChar);
            // Only the platform's DirectorySeparatorChar is searched; a path ending in a separator
            // yields an empty result, which callers treat as no file.
            if (0 <= index)
            {
                return FullName.Substring(index + 1);
            }

            return string.Empty;
        }
    }

}
