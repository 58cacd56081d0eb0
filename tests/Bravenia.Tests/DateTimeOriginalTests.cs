/*
 * Checks that DateTimeOriginal collects the DateTimeOriginal values from the dicts of a
 * property-list array, skipping empty ones and recording which dict each value came from.
 */
using System.Xml;
using Bravenia.Logic.PMBPlayList;
using Xunit;

namespace Bravenia.Tests
{
    public class DateTimeOriginalTests
    {
        /// <summary>
        /// Wraps the given dicts in the array under the contentslist key and analyzes that array
        /// before building the reader from it.
        /// </summary>
        private static DateTimeOriginal Load(string contents)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<plist><dict><key>contentslist</key><array>" + contents + "</array></dict></plist>");
            DictArray dictArray = new DictArray(doc.DocumentElement, new[] { "contentslist" });
            dictArray.Analyze();
            return new DateTimeOriginal(dictArray);
        }

        [Fact]
        public void CollectsTheValuesAndSkipsEmptyOnes()
        {
            DateTimeOriginal dateTimes = Load(
                "<dict><key>DateTimeOriginal</key><date>2010-08-01T10:30:00Z</date></dict>"
                + "<dict><key>Title</key><string>Beach</string><key>DateTimeOriginal</key><date /></dict>"
                + "<dict><key>DateTimeOriginal</key><date>2010-08-02T09:00:00Z</date></dict>");

            Assert.Equal(new[] { "2010-08-01T10:30:00Z", "2010-08-02T09:00:00Z" }, dateTimes.GetContent().ToArray());
            // The second dict's date is empty, so only dicts 0 and 2 give values, and the ids keep
            // those positions.
            Assert.Equal(new object[] { 0, 2 }, dateTimes.Id.ToArray());
        }

        [Fact]
        public void NullWhenNoDictHoldsTheKey()
        {
            // When no dict has the key the result is null, not an empty list.
            Assert.Null(Load("<dict><key>Title</key><string>Beach</string></dict>").GetContent());
        }
    }
}
