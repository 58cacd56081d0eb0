/*
 * Collects the inner text of DateTimeOriginal nodes found beneath the value nodes of a dictionary
 * array. For each text it keeps, it also records a matching index in the inherited Id list.
 */
using System;
using System.Collections;
using Bravenia.Logic.PMBPlayList;
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    ///     DateTimeOriginalクラス
    /// </summary>
    internal sealed class DateTimeOriginal : ContentsBase
    {
        private DictArray m_DictArray;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="dictArray"></param>
        internal DateTimeOriginal(DictArray dictArray)
        {
            m_DictArray = dictArray;
        }

        /// <summary>
        ///     Dictionaryを解析して、ノード属性を得る。
        /// </summary>
        public override ArrayList GetContent()
        {
            String[] fPath = { "contentslist" };
            ArrayList arrayList = new ArrayList();

            if (0 < m_DictArray.Count)
            {
                for (int i = 0; i < m_DictArray.Count; ++i)
                {
                    Dict dict = m_DictArray[i];
                    DictValueEntry value = (DictValueEntry)dict.ValueList[0];

                    // The initial path element is overwritten before any use, so each nested
                    // DictArray searches for DateTimeOriginal under the first value's node.
                    fPath[0] = "DateTimeOriginal";
                    DictArray dictarray = new DictArray(value.NODE, fPath);
                    dictarray.Analyze();
                    if (0 < dictarray.Count)
                    {
                        for (int j = 0; j < dictarray.Count; j++)
                        {
                            Dict d = dictarray[j];
                            value = (DictValueEntry)d.ValueList[0];
                            if (!value.IsEmpty && value.NODE != null)
                            {
                                XmlNode node = value.NODE;
                                arrayList.Add(node.InnerText);
                                // Example: the third entry (j = 2) under the first outer dict (i =
                                // 0) gets Id 2, and skipped empty entries leave gaps.
                                Id.Add(j * (i + 1));
                            }
                        }
                        // Returns after the first outer dict whose search finds any entries, even
                        // if every entry was empty and the list is still empty.
                        return arrayList;
                    }
                }
            }
            // Null means no outer dict produced any DateTimeOriginal entries.
            return null;
        }
    }
}
