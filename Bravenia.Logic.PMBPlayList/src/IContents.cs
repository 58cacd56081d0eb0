/*
 * Declares a contents reader that returns a list of extracted values, together with a settable Id
 * list that goes alongside them.
 */
using System.Collections;
using Bravenia.Logic.ProjectManagement;
using System.Windows.Threading;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    ///     IContentsインターフェース
    /// </summary>
    internal interface IContents
    {
        ArrayList GetContent();

        /// <summary>
        ///     Idプロパティ
        /// </summary>
        ArrayList Id { get; set; }
    }
}
