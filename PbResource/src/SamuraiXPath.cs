/*
 * Exposes XPath strings stored in an embedded XML document, which the static constructor loads
 * once on first use of SamuraiXPathLoader. Each getter selects a node by a fixed path, sometimes
 * filling in an enum's integer value, and returns its text; the sound and melody getters prefix
 * that text with the PropertyRootPath attribute of their root node. The enums supply the integers
 * matched against Type attributes and the keys of the thumbnail parameter map.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PbResource
{
    /// <summary>
    /// Members are 0 and 1 in order and are written into XPaths as integers, so reordering them
    /// changes which XML entries are selected.
    /// </summary>
    public enum MaterialOption
    {
        Still,
        Animation,
    }

    /// <summary>
    /// Only MelodyType_Sabi is handled by GetMelodyXPath; the explicit codes keep their values
    /// fixed even if members are reordered.
    /// </summary>
    public enum MelodyType
    {
        MelodyType_Unknown = 0x00,
        MelodyType_Intro = 0x01,
        MelodyType_A = 0x02,
        MelodyType_B = 0x03,
        MelodyType_C = 0x04,
        MelodyType_D = 0x05,
        MelodyType_E = 0x06,
        MelodyType_F = 0x07,
        MelodyType_Sabi = 0x08,
        MelodyType_Solo = 0x09,
        MelodyType_Bridge = 0x0A,
        MelodyType_SeMc = 0x10,
        MelodyType_Ending = 0x1F
    }

    /// <summary>
    /// Members are looked up by the numeric value read from the thumbnail ParameterList, so these
    /// numbers must match the codes written in the XML.
    /// </summary>
    public enum SamuraiThumbParam : int
    {
        None = 0,
        InPoint_OutPoint = 1,
        Index = 2,
        InIndex_OutIndex = 3,
        MarkDigest = 4,
        MarkCount = 5,
        Point = 6,
        StepTime = 7,
        All = 8
    }

    /// <summary>
    /// アドドルお改めサムライのXPATHリソースをロードするクラス
    /// </summary>
    public class SamuraiXPathLoader
    {
        private const string SINGLE_XPATH = "SamuraiXPath/PeopleXPath/Item[@Type=\"Single\"]/XPath[@Type={0}]";
        private const string MANY_XPATH = "SamuraiXPath/PeopleXPath/Item[@Type=\"Many\"]/XPath[@Type={0}]";
        private const string STILL_SMILEXPATH = "SamuraiXPath/SmileXPath/Item/XPath[@Type={0}]";
        private const string TALKING_XPATH = "SamuraiXPath/SoundXPath/Item[@Type=\"Talking\"]";
        private const string LAUGHING_XPATH = "SamuraiXPath/SoundXPath/Item[@Type=\"Laughing\"]";
        private const string MELODYSABI_XPATH = "SamuraiXPath/MeloyXPath/Item[@Type=\"Sabi\"]";
        private const string PEOLEROOT_XPATH = "SamuraiXPath/PeopleXPath";
        private const string SOUNDROOT_XPATH = "SamuraiXPath/SoundXPath";
        private const string MELODYROOT_XPATH = "SamuraiXPath/MeloyXPath";

        private const string THUMBNAIL_XPATH = "SamuraiXPath/ThumbnailXPath/Item";
        private const string FAILUREEXTENT_XPATH = "SamuraiXPath/FailureExtentXPath/Item";

        private static FileLoader loader;
        private static XmlDocument doc;

        /// <summary>
        /// Runs once before the first static member is used; if loading or parsing fails, each
        /// later access to the type throws TypeInitializationException.
        /// </summary>
        static SamuraiXPathLoader()
        {
            loader = new FileLoader();
            doc = loader.GetSamuraiXPathXml();
        }

        /// <summary>
        /// 人物を1人だけ使用可能素材のXPathを取得
        /// </summary>
        /// <returns>XPath</returns>
        public static string GetPeoleSingleXPath(MaterialOption type)
        {
            string xpath = string.Empty;
            // For Animation this builds
            // SamuraiXPath/PeopleXPath/Item[@Type="Single"]/XPath[@Type=1]; the unquoted number
            // makes XPath compare the attribute numerically.
            xpath = string.Format(SINGLE_XPATH, (int)type);
            XmlNode node = doc.SelectSingleNode(xpath);
            return node.InnerText;
        }

        /// <summary>
        /// 人物を一人以上使用可能素材のXPathを取得
        /// </summary>
        /// <returns>XPath</returns>
        public static string GetPeoleManyXPath(MaterialOption type)
        {
            string xpath = string.Empty;
            xpath = string.Format(MANY_XPATH, (int)type);
            XmlNode node = doc.SelectSingleNode(xpath);
            return node.InnerText;
        }

        /// <summary>
        /// 話し声の音声素材のXPash取得
        /// </summary>
        /// <returns>XPath</returns>
        public static string GetTalkingXPath()
        {
            XmlNode soundNode = doc.SelectSingleNode(TALKING_XPATH);
            // The result is the root attribute followed directly by the first child's text with no
            // separator added, so any separator must be present in the XML.
            return string.Format("{0}{1}", GetSoundRootXPath(), soundNode.ChildNodes[0].InnerText);
        }

        /// <summary>
        /// 笑い声の音声素材のXPath取得
        /// </summary>
        /// <returns>XPath</returns>
        public static string GetLaughingXPath()
        {
            XmlNode soundNode = doc.SelectSingleNode(LAUGHING_XPATH);
            return string.Format("{0}{1}", GetSoundRootXPath(), soundNode.ChildNodes[0].InnerText);
        }

        /// <summary>
        /// メロディーの音声素材のXPath取得
        /// </summary>
        /// <returns>XPath</returns>
        public static string GetMelodyXPath(MelodyType type)
        {
            string xpath = string.Empty;
            XmlNode soundNode;

            // Every type other than MelodyType_Sabi falls to default and returns the empty string
            // set above.
            switch (type)
            {
                case MelodyType.MelodyType_Sabi:
                    soundNode = doc.SelectSingleNode(MELODYSABI_XPATH);
                    xpath = string.Format("{0}{1}", GetMelodyRootXPath(), soundNode.ChildNodes[0].InnerText);
                    break;
                default:
                    break;
            }
            return xpath;
        }

        /// <summary>
        /// エラー時の拡張子のXPath 当初はオーディオファイルのみだったが
        /// 現在は拡張子として汎用的に利用
        /// </summary>
        /// <returns></returns>
        public static string GetFailureExtentXPath()
        {
            XmlNode node = doc.SelectSingleNode(FAILUREEXTENT_XPATH);
            // Returns the text of the first child of the first matching Item only; later Items are
            // ignored.
            return node.ChildNodes[0].InnerText;
        }

        /// <summary>
        /// 静止画滑らかパンのXPath
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetSmileXPath(MaterialOption type)
        {
            string xpath = string.Empty;
            xpath = string.Format(STILL_SMILEXPATH, (int)type);
            XmlNode node = doc.SelectSingleNode(xpath);
            return node.InnerText;
        }

        private static string GetSoundRootXPath()
        {
            XmlNode soundRootNode = doc.SelectSingleNode(SOUNDROOT_XPATH);
            return soundRootNode.Attributes["PropertyRootPath"].Value;
        }

        private static string GetMelodyRootXPath()
        {
            XmlNode soundRootNode = doc.SelectSingleNode(MELODYROOT_XPATH);
            return soundRootNode.Attributes["PropertyRootPath"].Value;
        }

        public static string GetThumailXPath(out Dictionary<SamuraiThumbParam, string> paramters, bool IsGetParams)
        {
            paramters = new Dictionary<SamuraiThumbParam, string>();
            XmlNode node = doc.SelectSingleNode(THUMBNAIL_XPATH);
            // The indexer picks the first child element named XPath; the out dictionary is created
            // anew on each call and stays empty when IsGetParams is false.
            string xpath = node["XPath"].InnerText;

            if (IsGetParams)
            {
                XmlNode paramList = node["ParameterList"];
                SamuraiThumbParam val;
                long paramcode;
                foreach (XmlNode item in paramList)
                {
                    val = SamuraiThumbParam.None;
                    // The first attribute of each item is used whatever its name, converted to a
                    // number and parsed as an enum; a non-numeric value throws FormatException,
                    // and a number outside the declared members still parses to an undeclared
                    // value.
                    paramcode = Convert.ToInt64(item.Attributes[0].Value);
                    val = (SamuraiThumbParam)Enum.Parse(typeof(SamuraiThumbParam), paramcode.ToString());
                    // Add throws ArgumentException if two items carry the same code.
                    paramters.Add(val, item.InnerText);
                }
            }
            return xpath;
        }
    }
}
