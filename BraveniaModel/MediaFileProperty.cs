/*
 * Holds one media file's properties and its chapter list; the chapters sit behind a getter and a
 * replacing setter, while every other value is a plain auto-property.
 */
using System.Collections.ObjectModel;

namespace Bravenia.Model
{
    /// <summary>
    /// One media file of the content tray.
    /// </summary>
    public class MediaFileProperty
    {
        /// <summary>
        /// Starts as an empty collection, so GetChapter returns an empty list, not null, for a file
        /// whose chapters were never set.
        /// </summary>
        private Collection<Chapter> m_chapters = new Collection<Chapter>();

        public int ID { get; set; }
        public FileState State { get; set; }
        public string Title { get; set; }
        public FileType Type { get; set; }
        public string FileFullPath { get; set; }
        public string PreConvertedPath { get; set; }
        public long OutPointFrame { get; set; }
        public long Duration { get; set; }
        public long OriDuration { get; set; }
        public string TakenTime { get; set; }
        public int Direction { get; set; }
        public string GroupGuid { get; set; }
        public string MapDatum { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// Replaces the whole list with the caller's collection rather than adding to it; the same
        /// object is kept, so later changes the caller makes show through GetChapter.
        /// </summary>
        public void AddChapter(Collection<Chapter> chapters)
        {
            m_chapters = chapters;
        }

        public Collection<Chapter> GetChapter()
        {
            return m_chapters;
        }
    }
}
