/*
 * Tests the project file reader end to end. Each test writes empty media files and a project file
 * into a fresh temporary folder, reads it the way the program does, and checks the disc model, the
 * contents model, the playlists and the list of files the read reports. The Read helper runs the
 * reader on a worker thread while the test thread pumps the dispatcher, then asserts that no
 * exception escaped the worker. Error codes, cancellation and project-file detection are tested as
 * well.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Xunit;

namespace Bravenia.Tests
{
    public class ProjectFileReaderTests : IDisposable
    {
        // A playlist entry names its tray item by the text between ID_START and two characters
        // before its end.
        private const string ITEM_REFERENCE = "bravenia:vcmxml:/sceneList[@type='contentTray']/item[@guid='00000000-0000-0000-0000";
        /// <summary>
        /// A unique folder for each test instance; xUnit makes a new instance for every test and
        /// calls Dispose after it, which deletes the folder and everything written into it.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ProjectFileReaderTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(m_folder, name);
        }

        /// <summary>
        /// Writes an empty file, enough for the reader to find the file present, and returns its
        /// full path.
        /// </summary>
        private string Media(string name)
        {
            File.WriteAllText(PathOf(name), "");
            return PathOf(name);
        }

        private string Project(string body)
        {
            // Every project is written under the same name, so a later call overwrites the earlier
            // project.
            File.WriteAllText(PathOf("project.vcm"), "<vcmxml xmlns=\"urn:bravenia:vcmxml\">" + body + "</vcmxml>");
            return PathOf("project.vcm");
        }

        private static string TrayItem(int id, string path, string children = null)
        {
            // The id is appended to a fixed guid prefix, so id 1 gives a guid ending in -00001 and
            // the title Title1.
            string item = "<item guid=\"00000000-0000-0000-0000" + id + "\" sourcePath=\"" + path + "\" title=\"Title" + id + "\"";
            // Without children the item is self-closing; with children they sit inside it.
            return children == null ? item + " />" : item + ">" + children + "</item>";
        }

        private static string Playlist(string type, string name, params int[] ids)
        {
            // For id 2 the reference ends in -00002'], and with its last two characters dropped it
            // ends in the same -00002 as the tray item's guid; the ids keep the order given.
            return "<sceneList type=\"" + type + "\" name=\"" + name + "\">"
                + string.Concat(ids.Select(id => "<item sourcePath=\"" + ITEM_REFERENCE + id + "']\" />")) + "</sceneList>";
        }

        /// <summary>
        /// Reads as the program does: on a worker thread while this thread runs the dispatcher.
        /// </summary>
        internal static int Read(BraveniaProjectFileReader reader, BraveniaProjectData projectData, string path, ArrayList fileList)
        {
            // This thread's dispatcher is handed to the reader before the read starts.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            reader.SetDispatcher(dispatcher);
            DispatcherFrame frame = new DispatcherFrame();
            int result = -1;
            Exception error = null;
            // The read runs on a worker so this thread stays free to pump the dispatcher for
            // whatever the reader posts to it.
            Thread worker = new Thread(() =>
            {
                try
                {
                    result = reader.ReadProjectFile(projectData, path, ref fileList);
                }
                catch (Exception e)
                {
                    // An exception on the worker is kept for the assert below, because thrown
                    // there it would not fail the test.
                    error = e;
                }
                // Ends the pushed frame from the dispatcher's own thread once the read has
                // finished, whether or not it threw.
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false));
            });
            worker.Start();
            // Blocks here, running dispatcher work, until the frame's Continue is set to false.
            Dispatcher.PushFrame(frame);
            // Join makes sure the worker has finished before its result and error are read here.
            worker.Join();
            Assert.Null(error);
            return result;
        }

        private static string[] Missing(ArrayList fileList)
        {
            // Gives one name-and-type string per reported file, such as lost.jpg
            // CONTENT_NOT_EXIST.
            return fileList.Cast<tagFileInfo>().Select(info => Path.GetFileName(info.filePath) + " " + info.fileType).ToArray();
        }

        [Fact]
        public void ReadFillsBothModelsAgainAfterAnEarlierRead()
        {
            string photo = Media("photo.jpg");
            string movie = Media("movie.mpg");
            // The photo carries date, group, orientation and GPS; the movie carries a latitude of
            // 200; the disc, menu, opening movie and slide show sections name files that exist;
            // the tray uses millisecond units; then come two playlists, an empty one and two
            // online albums.
            string path = Project(
                "<contents><content sourcePath=\"" + photo + "\"><originalDateTime dateTime=\"2010-08-01T10:30:00\" />"
                + "<import groupGuid=\"group1\" /><image orientation=\"6\" /><gps mapDatum=\"WGS-84\" latitude=\"35.5\" longitude=\"139.25\" /></content>"
                + "<content sourcePath=\"" + movie + "\"><gps mapDatum=\"WGS-84\" latitude=\"200\" longitude=\"10\" /></content></contents>"
                + "<discInformation type=\"HDMV\" title=\"Trip\" />"
                + "<menuInformation themeId=\"theme7\" categoryId=\"travel\" themeIndex=\"3\" themeAspect=\"true\" bgmPath=\"" + Media("menu.mp3") + "\" fontFaceName=\"Arial\" />"
                + "<backGroundMovieInformation useAutoCreation=\"true\"><backGroundMovie><contents><content sourcePath=\"" + Media("opening.mpg") + "\" /></contents></backGroundMovie></backGroundMovieInformation>"
                + "<slideShowInformation playTime=\"7\" useBgm=\"true\" transitionModeRandom=\"true\" dateTimeIntoSubtitle=\"false\" useShuffle=\"Yes\">"
                + "<transitionUnit transitionGuid=\"fade\" plugGuid=\"basic\" />"
                + "<backGroundMusic><contents><content sourcePath=\"" + Media("song.mp3") + "\" title=\"Song\" /></contents></backGroundMusic></slideShowInformation>"
                + "<sceneList type=\"contentTray\" unit=\"msec\">" + TrayItem(1, photo)
                + TrayItem(2, movie, "<scene title=\"Boats\" state=\"1\" inPoint=\"100\" outPoint=\"4000\" ThumbnailFrame=\"30\" matchingId=\"5\" />") + "</sceneList>"
                + Playlist("image", "Photos", 1) + Playlist("movieAndImage", "All", 2, 1) + "<sceneList type=\"movie\" name=\"Empty\" />"
                + "<sceneList type=\"onlineAlbumPicasa\" name=\"Shared\" serviceId=\"3\" albumId=\"album1\" />"
                + "<sceneList type=\"onlineAlbumMsnLive\" name=\"Live\" serviceId=\"4\" albumId=\"album2\" />");
            BraveniaProjectData projectData = new BraveniaProjectData();
            BraveniaProjectFileReader reader = new BraveniaProjectFileReader();
            // A first read fills the models, and the second read with the same reader and data is
            // the one checked, so a repeat read must rebuild rather than append: the tray must
            // still hold exactly items 1 and 2.
            Assert.Equal(0, Read(reader, projectData, path, new ArrayList()));
            ArrayList fileList = new ArrayList();
            Assert.Equal(0, Read(reader, projectData, path, fileList));

            // Every referenced file exists, so nothing is reported.
            Assert.Empty(fileList);
            DiscModel disc = projectData.GetDiscModel();
            Assert.Equal("Trip", disc.GetDiscTitle());
            // The HDMV disc type reads as the BD HDMV format here and, further down, as a BD disc
            // type in the contents model.
            Assert.Equal(DISC_FORMAT.CP_DiscFormat_BD_HDMV, disc.GetDiscFormat().GetDiscFormat());
            Assert.Equal(new object[] { "travel", "theme7", 3, true, false },
                new object[] { disc.GetDiscTemplate().GetCategoryID(), disc.GetDiscTemplate().GetTemplateID(), disc.GetDiscTemplate().GetTemplateIndex(), disc.GetDiscTemplate().GetWideMenu(), disc.GetDiscTemplate().GetCanChangeFlag() });
            // The menu's bgmPath names an existing file, so the music type is EXIST; the
            // missing-files test shows the custom type when that file is absent.
            Assert.Equal(TEMPLATE_BACKGROUND_MUSIC.TM_BGM_TYPE_EXIST, disc.GetTemplateDetailSetting().GetMusicType());
            Assert.Equal(PathOf("menu.mp3"), disc.GetTemplateDetailSetting().GetMusicPath());
            Assert.Equal("Arial", disc.GetTemplateDetailSetting().GetCurrentFont());
            Assert.True(disc.GetOpenningMovie().GetAutoCreationFlag());
            Assert.Equal(new object[] { PathOf("opening.mpg") }, disc.GetOpenningMovie().GetOpenningMovie().ToArray());
            SlideShow slideShow = disc.GetSlideShow();
            // The useShuffle text Yes reads as true, and the picture span comes back as an
            // unsigned 7.
            Assert.Equal(new object[] { 7u, true, false, true, true, "fade", "basic" },
                new object[] { slideShow.GetShowPictureSpan(), slideShow.GetAutoAdjustFlag(), slideShow.GetShowingCaptionCase(), slideShow.GetRandomtransitionUseCase(), slideShow.GetShufState(), slideShow.GetTransitionID(), slideShow.GetPluginID() });
            MusicInfo music = (MusicInfo)Assert.Single(slideShow.GetAudioFile());
            Assert.Equal(PathOf("song.mp3") + " Song", music.MusicPath + " " + music.MusicTitle);

            ContentsModel contents = projectData.GetContentsModel();
            Assert.Equal(DiscType.DISC_TYPE_BD, contents.GetDiscType());
            Assert.Equal(new[] { 1, 2 }, contents.GetContentsTray().Select(file => file.ID));
            MediaFileProperty photoFile = contents.GetContentsTray()[0];
            Assert.Equal("Title1", photoFile.Title);
            // TakenTime is compared with the same text parsed and printed under the current
            // culture, so the check holds in any locale.
            Assert.Equal(Convert.ToDateTime("2010-08-01T10:30:00").ToString(), photoFile.TakenTime);
            Assert.Equal(new object[] { 6, "group1", "WGS-84", 35.5, 139.25 },
                new object[] { photoFile.Direction, photoFile.GroupGuid, photoFile.MapDatum, photoFile.Latitude, photoFile.Longitude });
            MediaFileProperty movieFile = contents.GetContentsTray()[1];
            // The test expects null for the movie's title, although its tray item has one, and for
            // its map datum, whose latitude of 200 lies beyond 90.
            Assert.Null(movieFile.Title);
            Assert.Null(movieFile.MapDatum);
            Chapter chapter = Assert.Single(movieFile.GetChapter());
            // With the msec unit, inPoint 100 and outPoint 4000 land in StartSec and EndSec,
            // EndPosition stays 0, state 1 reads as cut, and matchingId 5 becomes the chapter ID.
            Assert.Equal(new object[] { 5, "Boats", true, 100L, 4000L, 0L, 30L },
                new object[] { chapter.ID, chapter.Name, chapter.CutState, chapter.StartSec, chapter.EndSec, chapter.EndPosition, chapter.ThumbnailFrameNum });

            // Substring(9) drops the FILETYPE_ prefix; All lists items 2 then 1 as the playlist
            // gives them, and the Empty playlist still appears with no items.
            Assert.Equal(new[] { "Photos PHOTO 1", "All PIC_AND_MOVIE 2 1", "Empty MOVIE" },
                contents.GetPlaylists().Select(playlist => string.Join(" ", new[] { playlist.GetName(), playlist.GetPlaylistType().ToString().Substring(9) }.Concat(playlist.GetItems().Select(file => file.ID.ToString())))));
            // The two online albums are not among the ordinary playlists; they come back through
            // GetOnlinePlaylist, with service type 1 for the PICASA type and 0 for the MSNLIVE
            // type.
            ArrayList albums = new ArrayList();
            reader.GetOnlinePlaylist(albums);
            Assert.Equal(new[] { "Shared FILETYPE_PICASA 3 1 album1", "Live FILETYPE_MSNLIVE 4 0 album2" },
                albums.Cast<OnlinePlayList>().Select(album => album.Name + " " + album.PlayListType + " " + album.ServiceId + " " + album.ServiceType + " " + album.AlbumId));
        }

        [Fact]
        public void ChaptersWithoutMsecUnitAreFramePositions()
        {
            // The tray has no unit attribute, so the scene's points are read as frame positions.
            string path = Project("<sceneList type=\"contentTray\">" + TrayItem(1, Media("movie.mpg"), "<scene inPoint=\"10\" outPoint=\"20\" />") + "</sceneList>");
            BraveniaProjectData projectData = new BraveniaProjectData();
            Assert.Equal(0, Read(new BraveniaProjectFileReader(), projectData, path, new ArrayList()));

            Chapter chapter = Assert.Single(projectData.GetContentsModel().GetContentsTray()[0].GetChapter());
            // inPoint 10 and outPoint 20 land in StartPosition and EndPosition while both second
            // fields stay 0, the reverse of the msec case.
            Assert.Equal(new[] { 10L, 20L, 0L, 0L }, new[] { chapter.StartPosition, chapter.EndPosition, chapter.StartSec, chapter.EndSec });
        }

        [Fact]
        public void MissingFilesAreReportedAndLeftOutOfPlaylists()
        {
            // menu.mp3, song.mp3 and lost.jpg are named here but never created.
            string path = Project(
                "<menuInformation themeId=\"theme\" categoryId=\"category\" themeIndex=\"0\" bgmPath=\"" + PathOf("menu.mp3") + "\" />"
                + "<slideShowInformation><backGroundMusic><contents><content sourcePath=\"" + PathOf("song.mp3") + "\" title=\"Song\" /></contents></backGroundMusic></slideShowInformation>"
                + "<sceneList type=\"contentTray\">" + TrayItem(1, Media("photo.jpg")) + TrayItem(2, PathOf("lost.jpg")) + "</sceneList>"
                + Playlist("image", "Photos", 2, 1));
            BraveniaProjectData projectData = new BraveniaProjectData();
            ArrayList fileList = new ArrayList();
            Assert.Equal(0, Read(new BraveniaProjectFileReader(), projectData, path, fileList));

            // Missing files are reported in the order menu music, slide show music, tray content,
            // each with its own type.
            Assert.Equal(new[] { "menu.mp3 TEMPLATE_BGM_NOT_EXIST", "song.mp3 MUSIC_NOT_EXIST", "lost.jpg CONTENT_NOT_EXIST" }, Missing(fileList));
            // A missing menu music file makes the music type custom.
            Assert.Equal(TEMPLATE_BACKGROUND_MUSIC.TM_BGM_TYPR_CUSTOM, projectData.GetDiscModel().GetTemplateDetailSetting().GetMusicType());
            Assert.Empty(projectData.GetDiscModel().GetSlideShow().GetAudioFile());
            // The lost item is dropped from the tray, and playlist Photos, which listed 2 then 1,
            // keeps only 1.
            Assert.Equal(new[] { 1 }, projectData.GetContentsModel().GetContentsTray().Select(file => file.ID));
            Assert.Equal(new[] { 1 }, projectData.GetContentsModel().GetPlaylists()[0].GetItems().Select(file => file.ID));
        }

        [Fact]
        public void GifItemsTakeTheirConvertedFileFromTheCache()
        {
            // The conversion cache is a fixed file under the user's local application data, so
            // this test writes the real file and deletes it in finally; the folder itself is left
            // in place.
            string cacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bravenia");
            string cache = Path.Combine(cacheFolder, "MidFileList.xml");
            string converted = Media("cached.jpg");
            string path = Project("<sceneList type=\"contentTray\">" + TrayItem(1, Media("cached.gif")) + TrayItem(2, Media("other.gif")) + "</sceneList>");
            Directory.CreateDirectory(cacheFolder);
            // Only cached.gif has an entry, which maps it to an existing converted JPEG and marks
            // it as not a movie.
            File.WriteAllText(cache, "<MidFileList><File source=\"" + PathOf("cached.gif") + "\" converted=\"" + converted + "\" movie=\"false\" /></MidFileList>");
            try
            {
                BraveniaProjectData projectData = new BraveniaProjectData();
                ArrayList fileList = new ArrayList();
                Assert.Equal(0, Read(new BraveniaProjectFileReader(), projectData, path, fileList));

                MediaFileProperty file = projectData.GetContentsModel().GetContentsTray()[0];
                // The item's path becomes the converted file, the GIF path is kept as
                // PreConvertedPath, and the type is photo.
                Assert.Equal(new object[] { converted, PathOf("cached.gif"), FileType.FILETYPE_PHOTO }, new object[] { file.FileFullPath, file.PreConvertedPath, file.Type });
                // other.gif has no cache entry, so it is reported as needing conversion.
                Assert.Equal(new[] { "other.gif NEED_CONVERTED" }, Missing(fileList));
            }
            finally
            {
                File.Delete(cache);
            }
        }

        [Fact]
        public void ReadReturnsErrorCodes()
        {
            BraveniaProjectFileReader reader = new BraveniaProjectFileReader();
            ArrayList fileList = new ArrayList();
            // Called directly on this thread, a project path that does not exist and null project
            // data each return 4.
            Assert.Equal(4, reader.ReadProjectFile(new BraveniaProjectData(), PathOf("none.vcm"), ref fileList));
            Assert.Equal(4, reader.ReadProjectFile(null, Project(""), ref fileList));

            string path = Project("<sceneList type=\"contentTray\">" + TrayItem(1, Media("analysis.xml")) + "</sceneList>");
            // A tray item whose file is an .xml file makes the read return 7.
            Assert.Equal(7, Read(reader, new BraveniaProjectData(), path, fileList));
        }

        [Fact]
        public void CancelledReadSetsOnlyTheDisc()
        {
            string path = Project("<sceneList type=\"contentTray\">" + TrayItem(1, Media("photo.jpg")) + "</sceneList>"
                + Playlist("image", "Photos", 1) + "<discInformation type=\"DVDVideo\" title=\"Trip\" />");
            BraveniaProjectFileReader reader = new BraveniaProjectFileReader();
            // Cancel is set before the read starts.
            reader.SetIsCancel(true);
            BraveniaProjectData projectData = new BraveniaProjectData();
            Assert.Equal(0, Read(reader, projectData, path, new ArrayList()));

            // The disc section is still applied, DVDVideo reading as the DVD video format, while
            // the tray and playlists stay empty and the read returns 0.
            Assert.Equal("Trip", projectData.GetDiscModel().GetDiscTitle());
            Assert.Equal(DISC_FORMAT.CP_DiscFormat_DVD_VIDEO, projectData.GetDiscModel().GetDiscFormat().GetDiscFormat());
            Assert.Empty(projectData.GetContentsModel().GetContentsTray());
            Assert.Empty(projectData.GetContentsModel().GetPlaylists());
        }

        [Fact]
        public void JudgeProjectFileKnowsProjectFiles()
        {
            BraveniaProjectFileReader reader = new BraveniaProjectFileReader();
            // A vcmxml root in the project namespace is accepted.
            Assert.True(reader.JudgeProjectFile(Project("")));
            File.WriteAllText(PathOf("other.xml"), "<vcmxml />");
            // The same root name without the namespace is rejected.
            Assert.False(reader.JudgeProjectFile(PathOf("other.xml")));
            File.WriteAllText(PathOf("notes.txt"), "not xml");
            // Text that is not XML gives false rather than an exception.
            Assert.False(reader.JudgeProjectFile(PathOf("notes.txt")));
        }
    }
}
