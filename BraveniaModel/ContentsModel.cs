using System.Collections;
using System.Collections.Generic;

namespace Bravenia.Model
{
    /// <summary>
    /// The content tray (media files in order), the playlists made from it and the disc type.
    /// </summary>
    public class ContentsModel
    {
        private List<MediaFileProperty> m_contentsTray = new List<MediaFileProperty>();
        private List<PlaylistData> m_playlists = new List<PlaylistData>();
        private DiscType m_discType = DiscType.DISC_TYPE_UNKNOWN;

        public void SetDiscType(DiscType discType)
        {
            m_discType = discType;
        }

        public DiscType GetDiscType()
        {
            return m_discType;
        }

        public List<MediaFileProperty> GetContentsTray()
        {
            return m_contentsTray;
        }

        public List<PlaylistData> GetPlaylists()
        {
            return m_playlists;
        }

        /// <summary>
        /// Appends the files to the tray, and to the playlist when one is given. A null list adds
        /// nothing.
        /// </summary>
        public void AddMediaSource(ArrayList files, PlaylistData playlist, bool isUndoable, bool isNotify, ref SourceAddError error)
        {
            if (files == null)
            {
                return;
            }
            foreach (MediaFileProperty file in files)
            {
                m_contentsTray.Add(file);
                if (playlist != null)
                {
                    playlist.GetItems().Add(file);
                }
            }
        }

        public PlaylistData CreatePlaylist(FileType playlistType, string name, bool isUndoable)
        {
            PlaylistData playlist = new PlaylistData(playlistType, name);
            m_playlists.Add(playlist);
            return playlist;
        }

        /// <summary>
        /// Adds to the playlist the tray items with the given IDs, in the order of the IDs.
        /// </summary>
        public void AddMediaFile(ArrayList ids, PlaylistData playlist, bool isUndoable)
        {
            foreach (int id in ids)
            {
                MediaFileProperty file = m_contentsTray.Find(item => item.ID == id);
                if (file != null)
                {
                    playlist.GetItems().Add(file);
                }
            }
        }

        public MediaFileProperty GetFileProp(string path)
        {
            return m_contentsTray.Find(item => item.FileFullPath == path);
        }

        public void UpdateVideoCutInfo(MediaFileProperty file)
        {
            MediaFileProperty trayFile = GetFileProp(file.FileFullPath);
            if (trayFile != null)
            {
                trayFile.AddChapter(file.GetChapter());
            }
        }

        public void Clear()
        {
            m_contentsTray.Clear();
            m_playlists.Clear();
        }
    }
}
