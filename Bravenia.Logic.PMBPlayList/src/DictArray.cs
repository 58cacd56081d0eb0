using System.Collections;
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    ///     The value found for the last key of a path.
    /// </summary>
    internal class DictValueEntry
    {
        public DictValueEntry(XmlNode node)
        {
            NODE = node;
        }

        public XmlNode NODE { get; private set; }

        /// <summary>
        ///     True when the value element has no content.
        /// </summary>
        public bool IsEmpty
        {
            get { return !NODE.HasChildNodes; }
        }
    }

    /// <summary>
    ///     One dict that holds the path.
    /// </summary>
    internal class Dict
    {
        private ArrayList m_valueList = new ArrayList();

        public ArrayList ValueList
        {
            get { return m_valueList; }
        }
    }

    /// <summary>
    ///     The dict elements below a node that hold a key path, in document order.
    /// </summary>
    internal class DictArray : IXmlAnalyzer
    {
        private XmlNode m_node;
        private string[] m_path;
        private ArrayList m_dictList = new ArrayList();
        private XmlNode m_analyzeNode;

        public DictArray(XmlNode node, string[] path)
        {
            m_node = node;
            m_path = path;
        }

        public void Analyze()
        {
            m_dictList.Clear();
            m_analyzeNode = null;
            foreach (XmlNode dictNode in m_node.SelectNodes(".//dict"))
            {
                XmlNode value = FindValue(dictNode, 0);
                if (value != null)
                {
                    Dict dict = new Dict();
                    dict.ValueList.Add(new DictValueEntry(value));
                    m_dictList.Add(dict);
                    if (m_analyzeNode == null)
                    {
                        m_analyzeNode = value;
                    }
                }
            }
        }

        /// <summary>
        ///     The element right after the key path[depth] of dictNode, followed down the rest of
        ///     the path; null when a key is missing.
        /// </summary>
        private XmlNode FindValue(XmlNode dictNode, int depth)
        {
            foreach (XmlNode child in dictNode.ChildNodes)
            {
                if (child.Name == "key" && child.InnerText == m_path[depth])
                {
                    XmlNode value = child.SelectSingleNode("following-sibling::*[1]");
                    if (value == null || depth == m_path.Length - 1)
                    {
                        return value;
                    }
                    return FindValue(value, depth + 1);
                }
            }
            return null;
        }

        public XmlNode AnalyzeNode
        {
            get { return m_analyzeNode; }
        }

        public int Count
        {
            get { return m_dictList.Count; }
        }

        public Dict this[int index]
        {
            get { return (Dict)m_dictList[index]; }
        }
    }
}
