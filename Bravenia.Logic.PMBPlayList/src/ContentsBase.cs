/*
 * Abstract base for the IContents types that supplies the shared ID list and leaves GetContent to
 * each subclass.
 */
using System.Collections;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    ///     IContentsの基底クラス
    /// </summary>
    internal abstract class ContentsBase : IContents
    {
        private ArrayList m_id = new ArrayList();

        public abstract ArrayList GetContent();

        public ArrayList Id
        {
            get { return m_id; }
            set { m_id = value; }
        }
    }
}
