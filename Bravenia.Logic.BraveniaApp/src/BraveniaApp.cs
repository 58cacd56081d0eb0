/*
 * Creates the application's logic components, wires them to each other, hands them out through
 * getters and disposes them again. Initialize must run first: it creates every component, builds
 * the disc preview from the authoring server proxy and the project converter, passes the project
 * manager's contents model, disc model and project data to the editors and converter, and
 * initializes GPU calibration. Until then, and again after disposal, the component getters return
 * null. Disposal clears the initialized flag, releases each component and nulls its field.
 */
using System;

namespace Bravenia.Logic.BraveniaApp
{
	public partial class BraveniaApp : IDisposable
	{
        // 以下 imp 版追加変数
        private ASProxy.IAuthoringServerProxy m_pASProxy = null;    // 以下 imp 版追加変数
        private Bravenia.Logic.DiscEditor.IDiscEditorManager m_pDiscEditor = null;
        private Bravenia.Logic.DiscPreview.IDiscPreview m_pDiscPreview = null;
        private Bravenia.Logic.DiscExportor.IDiscExport m_pDiscExporter = null;
        private IContentsEditor m_pContentsEditor = null;
        private Bravenia.Logic.ProjectManagement.ProjectManager m_pProjectManager = null;
        private Bravenia.Logic.ProjectManagement.ProjectConverter m_pProjectConverter = null;
        private IUndoRedo m_pUndoRedo = null;
	private Bravenia.Logic.Convertor.MidFileManagerWrapper m_pMidFileManager = null;

        /// <summary>
        /// Set to true only as the last step of Initialize, so an exception partway through leaves
        /// it false.
        /// </summary>
        private bool m_isInitialize = false;

        // 以下 imp 版追加関数
        public void Initialize()
        {
            // コンポーネント allocate
            m_pContentsEditor  = new ContentsEditor();
            m_pProjectManager  = new Bravenia.Logic.ProjectManagement.ProjectManager();
            m_pProjectConverter = new Bravenia.Logic.ProjectManagement.ProjectConverter();
            m_pUndoRedo        = new UndoRedo();
	    m_pMidFileManager  = new Bravenia.Logic.Convertor.MidFileManagerWrapper();
            m_pASProxy         = new ASProxy.AuthoringServerProxy();
            m_pDiscEditor      = new Bravenia.Logic.DiscEditor.DiscEditorManager();
            m_pDiscExporter    = new Bravenia.Logic.DiscExportor.DiscExport();

	    // コンポーネント初期化
            m_pDiscPreview = new Bravenia.Logic.DiscPreview.DiscPreview(m_pASProxy, m_pProjectConverter);

            // The project manager owns the data and models below; the editors and converter
            // receive them from it rather than creating their own.
            var projdata  = m_pProjectManager.GetProjectData();
            var contentsmodel = m_pProjectManager.GetContentsModel();

            m_pContentsEditor.SetContentsModel(contentsmodel);
            // The contents editor records its changes through the same UndoRedo instance that
            // GetUndoRedoInterface returns.
            m_pContentsEditor.SetIUndoRedo(m_pUndoRedo);

            var discmodel = m_pProjectManager.GetDiscModel();
            m_pDiscEditor.SetDiscModel(discmodel);
	    // Called after the disc editor has received its disc model.
	    m_pDiscEditor.Initialize();
            m_pProjectConverter.SetProjectData(projdata);

            // The exporter gets the same converter instance that the preview uses and that already
            // holds the project data.
            m_pDiscExporter.SetProjectConverterInterface(m_pProjectConverter);
            
            // Runs after all components are wired, and the flag below is set only once it returns.
            Bravenia.Utility.GpuClbHelper.InitializeCalib();

            // initialize 終わり
            m_isInitialize = true;
        }

        private void CleanUpCore()
        {
            m_isInitialize = false;
            CleanUp();
        }

        /// <summary>
        /// Disposes each component that implements IDisposable and then nulls its field, so a
        /// second call finds every field null and does nothing.
        /// </summary>
        private void CleanUp()
        {
            if (m_pASProxy != null)
            {
                (m_pASProxy as IDisposable)?.Dispose();
                m_pASProxy = null;
            }

            if (m_pDiscEditor != null)
            {
                 (m_pDiscEditor as IDisposable)?.Dispose();
                m_pDiscEditor = null;
            }

            if (m_pDiscPreview != null)
            {
                (m_pDiscPreview as IDisposable)?.Dispose();
                m_pDiscPreview = null;
            }

            if (m_pDiscExporter != null)
            {
                (m_pDiscExporter as IDisposable)?.Dispose();
                m_pDiscExporter = null;
            }

            if (m_pContentsEditor != null)
            {
                (m_pContentsEditor as IDisposable)?.Dispose();
                m_pContentsEditor = null;
            }

            if (m_pProjectManager != null)
            {
                m_pProjectManager.Dispose();
                m_pProjectManager = null;
            }

            if (m_pProjectConverter != null)
            {
                (m_pProjectConverter as IDisposable)?.Dispose();
                m_pProjectConverter = null;
            }

            if (m_pUndoRedo != null)
            {
                (m_pUndoRedo as IDisposable)?.Dispose();
                m_pUndoRedo = null;
            }

            if (m_pMidFileManager != null)
            {
                m_pMidFileManager.Dispose();
                m_pMidFileManager = null;
            }
        }

        /// <summary>
        /// Returns a new wrapper on every call; it is not stored, so CleanUp never disposes it.
        /// </summary>
        public Bravenia.Logic.Player.PlayerWrapper GetPlayerInterface()
        {
            return new Bravenia.Logic.Player.PlayerWrapper();
        }

        public ASProxy.IAuthoringServerProxy GetASProxyInterface()
        {
            return m_pASProxy;
        }

        public Bravenia.Logic.DiscEditor.IDiscEditorManager  GetDiscEditorInterface()
        {
            return m_pDiscEditor;
        }

        public Bravenia.Logic.DiscPreview.IDiscPreview GetDiscPreviewInterface()
        {
            return m_pDiscPreview;
        }

        public Bravenia.Logic.DiscExportor.IDiscExport GetDiscExporterInterface()
        {
            return m_pDiscExporter;
        }

        public IContentsEditor GetContentsEditorInterface()
        {
            return m_pContentsEditor;
        }

        public Bravenia.Logic.ProjectManagement.IProjectManager GetProjectManagerInterface()
        {
            return m_pProjectManager;
        }

        public IUndoRedo GetUndoRedoInterface()
        {
            return m_pUndoRedo;
        }

        //! @brief MIDIファイル管理クラスI/F取得
        public Bravenia.Logic.Convertor.MidFileManagerWrapper GetMidFileMngWrapperInterface()
        {
            return m_pMidFileManager;
        }

        /// <summary>
        /// Requires Initialize first, since a null contents editor throws here; a format other than
        /// CD, DVD or BD leaves the disc type unchanged.
        /// </summary>
        public void SetDiscType(Bravenia.Model.DISC_FORMAT format)
        {
            switch (format)
            {
                case Bravenia.Model.DISC_FORMAT.DISC_FORMAT_CD:
                    m_pContentsEditor.SetDiscType(Bravenia.Model.DiscType.DISC_TYPE_CD);
                    break;
                case Bravenia.Model.DISC_FORMAT.DISC_FORMAT_DVD:
                    m_pContentsEditor.SetDiscType(Bravenia.Model.DiscType.DISC_TYPE_DVD);
                    break;
                case Bravenia.Model.DISC_FORMAT.DISC_FORMAT_BD:
                    m_pContentsEditor.SetDiscType(Bravenia.Model.DiscType.DISC_TYPE_BD);                    
                    break;
            }
        }

        public bool IsInitialize()
        {
            return m_isInitialize;
        }

        //! @brief  指定名称のDRP共通フォルダパスを返す
        public string GetDrpCommonPath(string name)
        {
            Bravenia.Utility.RegistryEditor reg = new Bravenia.Utility.RegistryEditor();
            // Reads the folder registered under the given name; a null or empty value falls back
            // to the application folder.
            string result = reg.ReadValue(Bravenia.Utility.PelvovanProject.VhnEdit, Bravenia.Utility.BraveniaModule.DRPCommonPath, name);

            // DRP共通フォルダ指定なしの場合 BraveniaApp.exeディレクトリの下
            if (string.IsNullOrEmpty(result))
            {
                result = GetAppPath();
                if (!string.IsNullOrEmpty(result))
                {
                    // For example, a base directory of C:\Apps\Bravenia\ becomes C:\Apps\Bravenia
                    // after trimming, and the result is C:\Apps\Bravenia\Common\DrpEdit.
                    result += (@"\" + @"Common\DrpEdit");
                }
            }
            return result;
        }

        //! @brief  実行中プログラムのフォルダ (末尾の区切りなし)
        private string GetAppPath()
        {
            // The base directory normally ends with a separator; trimming it keeps the separator
            // added by the caller from being doubled.
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar);
        }

        //! @brief   Dispose
        protected virtual void Dispose(bool disposing) 
        { 
            // Both branches end the same way: the flag is cleared and CleanUp releases the
            // components, since CleanUpCore does exactly this.
            if (disposing)
            {
                m_isInitialize = false;

                CleanUp();
            }
            else
            {
                CleanUpCore();
            }
        }

        public void Dispose() 
        { 
           Dispose(true); 
           // Called after cleanup so that a finalizer, if one is defined, does not run this
           // object's disposal a second time.
           System.GC.SuppressFinalize(this);
        }
    }
}
