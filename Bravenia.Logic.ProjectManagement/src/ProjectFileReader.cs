using System;
using System.Collections;
using System.Threading;
using System.Windows.Threading;
using System.Xml;

using Bravenia.Model;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// Base of the project file readers: the loaded document, the UI dispatcher the models are
    /// changed on, and the lists of missing and damaged files of a read.
    /// </summary>
    public abstract class ProjectFileReader : IDisposable
    {
        public const string XML_NODE_ROOT = "/bravenia:vcmxml";
        private const string XML_NAMESPACE = "urn:bravenia:vcmxml";

        protected XmlDocument m_xmlDocument;
        protected XmlNamespaceManager m_nsmgr;
        protected Dispatcher m_uiDispatcher;
        protected AutoResetEvent addTrayContentEvent = new AutoResetEvent(false);
        protected ArrayList m_fileList = new ArrayList();
        protected ArrayList m_damagedFileList = new ArrayList();
        protected DISC_FORMAT m_discType = DISC_FORMAT.CP_DiscFormat_Unknown;
        protected bool m_IsCancel = false;
        protected IProgressNotify m_ProgressObj = null;

        protected delegate void UpdateClearProjectData(BraveniaProjectData projectData);

        protected abstract int ParseContentsModelPart(ContentsModel contentsModel, PlaylistData playlist);
        protected abstract int ParseContentsModelPart(ContentsModel contentsModel);
        protected abstract bool JudgeProjectType();
        public abstract void GetOnlinePlaylist(ArrayList onlinePlaylistList);
        public abstract int ReadProjectFile(BraveniaProjectData projectData, string filePath, ref ArrayList needConvertedFileList);
        public abstract ArrayList GetVECData();

        public void SetDispatcher(Dispatcher dispatcher)
        {
            m_uiDispatcher = dispatcher;
        }

        public void SetIsCancel(bool isCancel)
        {
            m_IsCancel = isCancel;
        }

        public void SetProgressObj(IProgressNotify progressObj)
        {
            m_ProgressObj = progressObj;
        }

        /// <summary>
        /// Loads the file and tells whether it is a project file; a file that is not XML is not.
        /// </summary>
        public bool JudgeProjectFile(string filePath)
        {
            try
            {
                m_xmlDocument = new XmlDocument();
                m_xmlDocument.Load(filePath);
            }
            catch (Exception)
            {
                return false;
            }
            m_nsmgr = new XmlNamespaceManager(m_xmlDocument.NameTable);
            m_nsmgr.AddNamespace("bravenia", XML_NAMESPACE);
            return JudgeProjectType();
        }

        protected string GetAttributeValue(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            return attribute != null ? attribute.Value : null;
        }

        protected DiscType GetDiscType(DISC_FORMAT discFormat)
        {
            switch (discFormat)
            {
                case DISC_FORMAT.CP_DiscFormat_DVD_VIDEO:
                    return DiscType.DISC_TYPE_DVD;
                case DISC_FORMAT.CP_DiscFormat_BD_HDMV:
                case DISC_FORMAT.CP_DiscFormat_BD_BDJ:
                    return DiscType.DISC_TYPE_BD;
                default:
                    return DiscType.DISC_TYPE_UNKNOWN;
            }
        }

        /// <summary>
        /// Runs on the UI thread: empties both models in place and the lists of the last read,
        /// then releases the reader thread.
        /// </summary>
        protected void ClearProjectData(BraveniaProjectData projectData)
        {
            projectData.GetDiscModel().Clear();
            projectData.GetContentsModel().Clear();
            m_fileList.Clear();
            m_damagedFileList.Clear();
            addTrayContentEvent.Set();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                addTrayContentEvent.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
