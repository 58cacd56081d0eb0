using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    ///     XML解析インターフェース
    /// </summary>
    internal interface IXmlAnalyzer
    {
        /// <summary>
        ///     XML解析
        /// </summary>
        void Analyze();

        /// <summary>
        ///     一致したノードを返すプロパティ
        /// </summary>
        XmlNode AnalyzeNode { get;}
    }
}
