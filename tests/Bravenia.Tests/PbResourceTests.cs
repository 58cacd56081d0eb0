/*
 * Tests the resource loaders: the fixed analysis XPaths, the thumbnail XPath with its optional
 * parameter table, the language and help file chosen by locale, the font white list, the language
 * list, the importer input document and a point item. The constructor sets the locale that the
 * class comment requires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using PbResource;
using PreviewControls;
using Xunit;

namespace Bravenia.Tests
{
    /// <summary>
    /// The language is read once per process, so every test here runs with a Japanese locale set
    /// before the first language call.
    /// </summary>
    public class PbResourceTests
    {
        public PbResourceTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test and the
            // first language call sees the Japanese locale whichever test runs first.
            Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
        }

        [Fact]
        public void SamuraiXPathLoaderGivesTheShippedXPaths()
        {
            // Still material maps to the still branch and Animation to the movie branch; the
            // single and many queries differ only in their count predicate.
            Assert.Equal("/analysis/still/people[@count=1]", SamuraiXPathLoader.GetPeoleSingleXPath(MaterialOption.Still));
            Assert.Equal("/analysis/movie/people[@count=1]", SamuraiXPathLoader.GetPeoleSingleXPath(MaterialOption.Animation));
            Assert.Equal("/analysis/still/people[@count>1]", SamuraiXPathLoader.GetPeoleManyXPath(MaterialOption.Still));
            Assert.Equal("/analysis/movie/people[@count>1]", SamuraiXPathLoader.GetPeoleManyXPath(MaterialOption.Animation));
            Assert.Equal("/analysis/still/smile", SamuraiXPathLoader.GetSmileXPath(MaterialOption.Still));
            Assert.Equal("/analysis/movie/smile", SamuraiXPathLoader.GetSmileXPath(MaterialOption.Animation));
            Assert.Equal("/analysis/sound/talking", SamuraiXPathLoader.GetTalkingXPath());
            Assert.Equal("/analysis/sound/laughing", SamuraiXPathLoader.GetLaughingXPath());
            Assert.Equal("/analysis/melody/sabi", SamuraiXPathLoader.GetMelodyXPath(MelodyType.MelodyType_Sabi));
            // The intro melody has no XPath and gives an empty string rather than null.
            Assert.Equal("", SamuraiXPathLoader.GetMelodyXPath(MelodyType.MelodyType_Intro));
            Assert.Equal("/analysis/failure/extension", SamuraiXPathLoader.GetFailureExtentXPath());
        }

        [Fact]
        public void ThumbnailXPathComesWithItsParametersOnlyWhenAsked()
        {
            Dictionary<SamuraiThumbParam, string> parameters;
            Assert.Equal("/analysis/thumbnail", SamuraiXPathLoader.GetThumailXPath(out parameters, true));
            // Asking for parameters fills a table of eight entries.
            Assert.Equal(8, parameters.Count);
            Assert.Equal("inPoint outPoint", parameters[SamuraiThumbParam.InPoint_OutPoint]);
            Assert.Equal("all", parameters[SamuraiThumbParam.All]);

            Assert.Equal("/analysis/thumbnail", SamuraiXPathLoader.GetThumailXPath(out parameters, false));
            // Declining gives the same XPath with an empty table, not null.
            Assert.Empty(parameters);
        }

        [Fact]
        public void LanguageComesFromTheLocale()
        {
            Assert.Equal("ja", LanguageLoader.GetLanguageName());
        }

        [Fact]
        public void HelpPathFollowsTheLanguageAndFallsBackToTheDefault()
        {
            string helpFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help");
            // The Help folder sits beside the test binary and is removed with its contents in
            // finally.
            Directory.CreateDirectory(helpFolder);
            try
            {
                File.WriteAllText(Path.Combine(helpFolder, "vms.en.chm"), "");
                File.WriteAllText(Path.Combine(helpFolder, "vms.ja.chm"), "");
                // With a file for the current language present, the returned path names that file.
                Assert.EndsWith("vms.ja.chm", new HelpFileLoader().GetHelpPath());

                File.Delete(Path.Combine(helpFolder, "vms.ja.chm"));
                // Once the Japanese file is gone the loader falls back to the relative default
                // path, even though an English file is still there.
                Assert.Equal(@"Help\vms.chm", new HelpFileLoader().GetHelpPath());
            }
            finally
            {
                Directory.Delete(helpFolder, true);
            }
        }

        [Fact]
        public void FontWhiteListHoldsOnlyListedFonts()
        {
            FontLoader loader = FontLoader.CreateInstance();
            Assert.True(loader.IsInWhiteList("Arial"));
            Assert.False(loader.IsInWhiteList("Comic Sans MS"));
            // The empty name is not on the list.
            Assert.False(loader.IsInWhiteList(""));
        }

        [Fact]
        public void LanguageListHoldsTheStringTablesLanguages()
        {
            XmlDocument doc = new FileLoader().GetLanguageNameXml();
            // Takes the text of each child of the root's first child, one per language.
            string[] languages = doc.DocumentElement.FirstChild.ChildNodes.Cast<XmlNode>().Select(node => node.InnerText).ToArray();
            Assert.Equal(new[] { "ja" }, languages);
        }

        [Fact]
        public void EachImporterInputDocumentIsSeparate()
        {
            XmlDocument first = VCImporterFrameworkLoader.GetVCImporterFrameworkInputDocument();
            XmlDocument second = VCImporterFrameworkLoader.GetVCImporterFrameworkInputDocument();
            // Changing the first document leaves the second without children, so each call returns
            // a separate document.
            first.DocumentElement.AppendChild(first.CreateElement("Changed"));
            Assert.False(second.DocumentElement.HasChildNodes);
        }

        [Fact]
        public void LeftPointItemKeepsThePoint()
        {
            // The point's X becomes PointLeft and its Y becomes PointTop.
            LeftPointToPerPointItem item = new LeftPointToPerPointItem(new Point(12.5, 40));
            Assert.Equal(12.5, item.PointLeft);
            Assert.Equal(40, item.PointTop);
        }
    }
}
