/*
 * Holds a project's disc settings as a DiscModel that owns a title string and one instance each of
 * five part objects. Each part is a plain holder of fields with matching Set and Get methods and
 * no checks, so values are stored and read exactly as given. The getters return the live part, so
 * changes made through it land in the model directly. Clear swaps in fresh parts rather than
 * emptying the old ones, so any part reference taken before Clear no longer belongs to the model.
 */
using System.Collections;

namespace Bravenia.Model
{
    /// <summary>
    /// The disc settings of a project: its title and the parts handed out below.
    /// </summary>
    public class DiscModel
    {
        /// <summary>
        /// Null after construction and again after Clear.
        /// </summary>
        private string m_discTitle;
        /// <summary>
        /// Every part starts built and is only ever replaced by a new one, so the part getters
        /// never return null; only fields inside a part, such as lists and strings, can be null.
        /// </summary>
        private DiscFormatSetting m_discFormat = new DiscFormatSetting();
        private OpenningMovie m_openningMovie = new OpenningMovie();
        private DiscTemplate m_discTemplate = new DiscTemplate();
        private SlideShow m_slideShow = new SlideShow();
        private TemplateDetailSetting m_templateDetailSetting = new TemplateDetailSetting();

        /// <summary>
        /// Stores the title as given, with no check on its content.
        /// </summary>
        public void SetDiscTitle(string discTitle)
        {
            m_discTitle = discTitle;
        }

        public string GetDiscTitle()
        {
            return m_discTitle;
        }

        /// <summary>
        /// Returns the holder object, not the format; the value is read with GetDiscFormat on it,
        /// as Program does.
        /// </summary>
        public DiscFormatSetting GetDiscFormat()
        {
            return m_discFormat;
        }

        public OpenningMovie GetOpenningMovie()
        {
            return m_openningMovie;
        }

        public DiscTemplate GetDiscTemplate()
        {
            return m_discTemplate;
        }

        public SlideShow GetSlideShow()
        {
            return m_slideShow;
        }

        public TemplateDetailSetting GetTemplateDetailSetting()
        {
            return m_templateDetailSetting;
        }

        /// <summary>
        /// Puts the title and every part back to its defaults.
        /// </summary>
        public void Clear()
        {
            m_discTitle = null;
            // New objects, not reset ones: a part obtained earlier from a getter keeps its old
            // values and is no longer reached through this model, so callers must fetch parts
            // again after Clear.
            m_discFormat = new DiscFormatSetting();
            m_openningMovie = new OpenningMovie();
            m_discTemplate = new DiscTemplate();
            m_slideShow = new SlideShow();
            m_templateDetailSetting = new TemplateDetailSetting();
        }
    }

    public class DiscFormatSetting
    {
        /// <summary>
        /// Starts as CP_DiscFormat_Unknown, which ProjectFileReader.GetDiscType maps to
        /// DISC_TYPE_UNKNOWN.
        /// </summary>
        private DISC_FORMAT m_discFormat = DISC_FORMAT.CP_DiscFormat_Unknown;

        public void SetDiscFormat(DISC_FORMAT discFormat)
        {
            m_discFormat = discFormat;
        }

        public DISC_FORMAT GetDiscFormat()
        {
            return m_discFormat;
        }
    }

    public class OpenningMovie
    {
        private bool m_autoCreationFlag;
        /// <summary>
        /// Null until SetOpenningMovie is called; Program prints "none" in that case.
        /// </summary>
        private ArrayList m_openningMovie;

        public void SetAutoCreationFlag(bool autoCreationFlag)
        {
            m_autoCreationFlag = autoCreationFlag;
        }

        public bool GetAutoCreationFlag()
        {
            return m_autoCreationFlag;
        }

        /// <summary>
        /// Keeps the caller's list, not a copy, so later changes to that list show through here.
        /// </summary>
        public void SetOpenningMovie(ArrayList openningMovie)
        {
            m_openningMovie = openningMovie;
        }

        public ArrayList GetOpenningMovie()
        {
            return m_openningMovie;
        }
    }

    public class DiscTemplate
    {
        /// <summary>
        /// Every template field starts at its type default, false, null or 0, until set.
        /// </summary>
        private bool m_canChangeFlag;
        private string m_categoryID;
        private string m_templateID;
        /// <summary>
        /// Not range-checked; any int is stored as given.
        /// </summary>
        private int m_templateIndex;
        private bool m_wideMenu;

        public void SetCanChangeFlag(bool canChangeFlag)
        {
            m_canChangeFlag = canChangeFlag;
        }

        public bool GetCanChangeFlag()
        {
            return m_canChangeFlag;
        }

        public void SetCategoryID(string categoryID)
        {
            m_categoryID = categoryID;
        }

        public string GetCategoryID()
        {
            return m_categoryID;
        }

        public void SetTemplateID(string templateID)
        {
            m_templateID = templateID;
        }

        public string GetTemplateID()
        {
            return m_templateID;
        }

        public void SetTemplateIndex(int templateIndex)
        {
            m_templateIndex = templateIndex;
        }

        public int GetTemplateIndex()
        {
            return m_templateIndex;
        }

        public void SetWideMenu(bool wideMenu)
        {
            m_wideMenu = wideMenu;
        }

        public bool GetWideMenu()
        {
            return m_wideMenu;
        }
    }

    public class SlideShow
    {
        private bool m_autoAdjustFlag;
        private bool m_showingCaptionCase;
        private bool m_randomtransitionUseCase;
        /// <summary>
        /// Stored with no range check; uint rules out negatives but allows 0. Program prints it as
        /// seconds per picture.
        /// </summary>
        private uint m_showPictureSpan;
        private string m_transitionID;
        private string m_pluginID;
        /// <summary>
        /// Null until SetAudioFile is called; Program checks for null before listing its items.
        /// </summary>
        private ArrayList m_audioFile;
        private bool m_shufState;

        public void SetAutoAdjustFlag(bool autoAdjustFlag)
        {
            m_autoAdjustFlag = autoAdjustFlag;
        }

        public bool GetAutoAdjustFlag()
        {
            return m_autoAdjustFlag;
        }

        public void SetShowingCaptionCase(bool showingCaptionCase)
        {
            m_showingCaptionCase = showingCaptionCase;
        }

        public bool GetShowingCaptionCase()
        {
            return m_showingCaptionCase;
        }

        public void SetRandomtransitionUseCase(bool randomtransitionUseCase)
        {
            m_randomtransitionUseCase = randomtransitionUseCase;
        }

        public bool GetRandomtransitionUseCase()
        {
            return m_randomtransitionUseCase;
        }

        public void SetShowPictureSpan(uint showPictureSpan)
        {
            m_showPictureSpan = showPictureSpan;
        }

        public uint GetShowPictureSpan()
        {
            return m_showPictureSpan;
        }

        public void SetTransitionID(string transitionID)
        {
            m_transitionID = transitionID;
        }

        public string GetTransitionID()
        {
            return m_transitionID;
        }

        public void SetPluginID(string pluginID)
        {
            m_pluginID = pluginID;
        }

        public string GetPluginID()
        {
            return m_pluginID;
        }

        /// <summary>
        /// Keeps the caller's list, not a copy; Program expects each of its items to be a MusicInfo
        /// and casts them so.
        /// </summary>
        public void SetAudioFile(ArrayList audioFile)
        {
            m_audioFile = audioFile;
        }

        public ArrayList GetAudioFile()
        {
            return m_audioFile;
        }

        public void SetShufState(bool shufState)
        {
            m_shufState = shufState;
        }

        public bool GetShufState()
        {
            return m_shufState;
        }
    }

    public class TemplateDetailSetting
    {
        /// <summary>
        /// Starts as TM_BGM_TYPE_DEFAULT, while the music path and font start null until set.
        /// </summary>
        private TEMPLATE_BACKGROUND_MUSIC m_musicType = TEMPLATE_BACKGROUND_MUSIC.TM_BGM_TYPE_DEFAULT;
        private string m_musicPath;
        private string m_currentFont;

        public void SetMusicType(TEMPLATE_BACKGROUND_MUSIC musicType)
        {
            m_musicType = musicType;
        }

        public TEMPLATE_BACKGROUND_MUSIC GetMusicType()
        {
            return m_musicType;
        }

        public void SetMusicPath(string musicPath)
        {
            m_musicPath = musicPath;
        }

        public string GetMusicPath()
        {
            return m_musicPath;
        }

        public void SetCurrentFont(string currentFont)
        {
            m_currentFont = currentFont;
        }

        public string GetCurrentFont()
        {
            return m_currentFont;
        }
    }
}
