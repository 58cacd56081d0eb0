/*
 * Keeps a playlist's file type and name, both fixed at construction, and a list of media files
 * that callers fill through the list GetItems returns.
 */
using System.Collections.Generic;

namespace Bravenia.Model
{
    public class PlaylistData
    {
        private FileType m_playlistType;
        private string m_name;
        private List<MediaFileProperty> m_items = new List<MediaFileProperty>();

        public PlaylistData(FileType playlistType, string name)
        {
            m_playlistType = playlistType;
            m_name = name;
        }

        public FileType GetPlaylistType()
        {
            return m_playlistType;
        }

        public string GetName()
        {
            return m_name;
        }

        /// <summary>
        /// Returns the live list, not a copy, so adding to it changes the playlist.
        /// </summary>
        public List<MediaFileProperty> GetItems()
        {
            return m_items;
        }
    }
}
