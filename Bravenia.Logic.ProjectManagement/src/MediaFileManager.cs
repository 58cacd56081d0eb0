/*
 * One shared instance that tells video files from other files by the path's extension alone,
 * compared in lower case.
 */
using System;
using System.IO;

namespace Bravenia.Logic.ProjectManagement
{
    public class MediaFileManager
    {
        private static readonly string[] VIDEO_FILE_EXTENSIONS = { ".wmv", ".m2t", ".m2ts", ".mpg", ".mpeg", ".mp4", ".avi", ".mmv", ".dvr-ms" };
        private static MediaFileManager m_instance = new MediaFileManager();

        public static MediaFileManager GetInstance()
        {
            return m_instance;
        }

        public bool IsVideo(string path)
        {
            // For "clip.MP4" the extension lowers to ".mp4", found at index 5, so the result is
            // true; a path with no extension matches nothing and gives false.
            return Array.IndexOf(VIDEO_FILE_EXTENSIONS, Path.GetExtension(path).ToLower()) >= 0;
        }
    }
}
