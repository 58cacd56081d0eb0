/*
 * Declares the shared enums for disc formats, disc types, file kinds, file state and template
 * music, plus small data classes for chapters and music; none of them has any behavior.
 */
namespace Bravenia.Model
{
    /// <summary>
    /// Every disc format the application names: the editor's (DISC_FORMAT_*), the project
    /// file's (CP_DiscFormat_*) and the template navigator's.
    /// </summary>
    public enum DISC_FORMAT
    {
        /// <summary>
        /// Only this member has a set value and the rest count up from it, so AVCHD is 9 and
        /// inserting a member shifts the number of every later one.
        /// </summary>
        CP_DiscFormat_Unknown = 0,
        CP_DiscFormat_DVD_VIDEO,
        CP_DiscFormat_BD_HDMV,
        CP_DiscFormat_BD_BDJ,
        DISC_FORMAT_CD,
        DISC_FORMAT_DVD,
        DISC_FORMAT_BD,
        DVD,
        DVD_SINGLE,
        AVCHD
    }

    public enum DiscType
    {
        DISC_TYPE_UNKNOWN = 0,
        DISC_TYPE_CD,
        DISC_TYPE_DVD,
        DISC_TYPE_BD
    }

    public enum FileType
    {
        FILETYPE_MOVIE,
        FILETYPE_PHOTO,
        FILETYPE_PIC_AND_MOVIE,
        FILETYPE_PICASA,
        FILETYPE_MSNLIVE
    }

    public enum FileState
    {
        FILESTATE_ENABLE
    }

    public enum TEMPLATE_BACKGROUND_MUSIC
    {
        TM_BGM_TYPE_DEFAULT,
        TM_BGM_TYPE_EXIST,
        TM_BGM_TYPR_CUSTOM
    }

    public class Chapter
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool CutState { get; set; }
        /// <summary>
        /// The tests use both pairs: StartPosition and EndPosition when chapter points are frames,
        /// StartSec and EndSec when the project gives them in milliseconds.
        /// </summary>
        public long StartPosition { get; set; }
        public long EndPosition { get; set; }
        public long StartSec { get; set; }
        public long EndSec { get; set; }
        public long ThumbnailFrameNum { get; set; }
    }

    public class MusicInfo
    {
        public string MusicPath { get; set; }
        public string MusicTitle { get; set; }
    }

    public class SourceAddError
    {
    }

    public class LGuid
    {
    }
}
