/*
 * Declares playlist creation: a caller sets the project manager, dispatcher and cancel flag.
 * PrepareData fills the tray, media Id and conversion lists by reference, and CreatePlayList takes
 * the same tray and Id lists.
 */
using System.Collections;
using Bravenia.Logic.ProjectManagement;
using System.Windows.Threading;
using Bravenia.Model;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    ///     プレイリスト作成IFインテーフェース
    /// </summary>
    public interface IPlayList
    {
        void SetProjectManager(IProjectManager pProjectManager);

        ProjectManagement.PROJECT_ERROR PrepareData(ref ArrayList contentsTray , ref ArrayList mediaId , ref ArrayList needConvertFileList);
        ProjectManagement.PROJECT_ERROR CreatePlayList(ArrayList contentsTray , ArrayList mediaId , PlaylistData pPlaylistData);

        bool GetDataList(ref ArrayList contentsList);
        void SetDispatcher(Dispatcher dispatcher);
        void SetIsCancel(bool isCancel);
    }
}
