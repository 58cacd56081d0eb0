/*
 * Loads the intermediate-file cache from the user's local application data and answers lookups
 * against it. GetConvertedFileList must run first: until it finds and loads the file,
 * SearchConvertedFile returns false for every query.
 */
using System;
using System.IO;
using System.Xml;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// The cache of converted intermediate files:
    /// &lt;LocalApplicationData&gt;/Bravenia/MidFileList.xml, holding
    /// &lt;MidFileList&gt;&lt;File source="..." converted="..." movie="true|false"/&gt;&lt;/MidFileList&gt;.
    /// </summary>
    public class MidFileXmlReader
    {
        private XmlDocument m_fileList;

        /// <summary>
        /// Returns false and keeps any document loaded earlier when the file does not exist; a file
        /// that exists but is not well-formed XML makes Load throw.
        /// </summary>
        public bool GetConvertedFileList()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bravenia", "MidFileList.xml");
            if (!File.Exists(path))
            {
                return false;
            }
            m_fileList = new XmlDocument();
            m_fileList.Load(path);
            return true;
        }

        /// <summary>
        /// The first File element whose source and movie flag both match wins; converted is left
        /// untouched when nothing matches.
        /// </summary>
        public bool SearchConvertedFile(string source, ref string converted, bool isMovie)
        {
            if (m_fileList == null)
            {
                return false;
            }
            foreach (XmlElement file in m_fileList.DocumentElement.GetElementsByTagName("File"))
            {
                // The source must match exactly, and movie must parse as a boolean such as true or
                // false in any case, else Convert.ToBoolean throws FormatException.
                if (file.GetAttribute("source") == source && Convert.ToBoolean(file.GetAttribute("movie")) == isMovie)
                {
                    converted = file.GetAttribute("converted");
                    return true;
                }
            }
            return false;
        }
    }
}
