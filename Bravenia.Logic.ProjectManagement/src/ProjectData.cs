/*
 * Holds the in-memory data of one project and the plain types that describe its parts.
 * BraveniaProjectData creates one DiscModel and one ContentsModel and hands out the same instances
 * on every call, and ProjectManager owns one BraveniaProjectData and forwards to it, so all
 * callers of these getters share and edit the same models. ProjectConverter only keeps a reference
 * to the project data it is handed. The remaining types are records and codes used when a project
 * file is read.
 */
using System;
using System.Collections;

using Bravenia.Model;

namespace Bravenia.Logic.ProjectManagement
{
    public interface IProgressNotify
    {
        void NotifyProgressValue(int value);
    }

    /// <summary>
    /// The two models of one project.
    /// </summary>
    public class BraveniaProjectData
    {
        /// <summary>
        /// Created once with the project data and never replaced in this class, so any caller
        /// holding the reference stays in step; DiscModel.Clear resets its parts instead.
        /// </summary>
        private DiscModel m_discModel = new DiscModel();
        private ContentsModel m_contentsModel = new ContentsModel();

        public DiscModel GetDiscModel()
        {
            return m_discModel;
        }

        public ContentsModel GetContentsModel()
        {
            return m_contentsModel;
        }
    }

    public interface IProjectManager
    {
        BraveniaProjectData GetProjectData();
        ContentsModel GetContentsModel();
        DiscModel GetDiscModel();
    }

    public class ProjectManager : IProjectManager, IDisposable
    {
        private BraveniaProjectData m_projectData = new BraveniaProjectData();

        public BraveniaProjectData GetProjectData()
        {
            return m_projectData;
        }

        public ContentsModel GetContentsModel()
        {
            return m_projectData.GetContentsModel();
        }

        public DiscModel GetDiscModel()
        {
            return m_projectData.GetDiscModel();
        }

        /// <summary>
        /// Empty, so disposing the manager leaves the models it handed out usable.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ProjectConverter
    {
        private BraveniaProjectData m_projectData;

        public void SetProjectData(BraveniaProjectData projectData)
        {
            m_projectData = projectData;
        }
    }

    /// <summary>
    /// The codes ReadProjectFile returns.
    /// </summary>
    public enum PROJECT_ERROR
    {
        /// <summary>
        /// Program.Main returns the ReadProjectFile result as its exit code, so success ends the
        /// process with 0.
        /// </summary>
        PROJECT_SUCCESS = 0,
        PROJECT_FILE_NOT_EXIST = 4,
        PROJECT_PROPERTY_NOT_EXIST = 7
    }

    public enum enumFileType
    {
        MUSIC_NOT_EXIST,
        NEED_CONVERTED,
        CONTENT_NOT_EXIST,
        TEMPLATE_BGM_NOT_EXIST
    }

    /// <summary>
    /// One file reported by a read: its path as recorded and which of the enumFileType cases
    /// applies to it.
    /// </summary>
    public struct tagFileInfo
    {
        public string filePath;
        public enumFileType fileType;
    }

    /// <summary>
    /// The metadata of one content element of the project file.
    /// </summary>
    public class SimpleContentInfo
    {
        public string SourcePath { get; set; }
        public string OriginalDateTime { get; set; }
        public string GroupGuid { get; set; }
        public string Image { get; set; }
        public string MapDatum { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class SimplePlayListInfo
    {
        /// <summary>
        /// Created with the object and has no setter, so contents are added to this list itself.
        /// </summary>
        private ArrayList m_contentList = new ArrayList();

        public FileType PlayListType { get; set; }
        public string Name { get; set; }

        public ArrayList ContentList
        {
            get { return m_contentList; }
        }
    }

    public class OnlinePlayList
    {
        public FileType PlayListType { get; set; }
        public string Name { get; set; }
        public int ServiceId { get; set; }
        public int ServiceType { get; set; }
        public string AlbumId { get; set; }
    }
}
