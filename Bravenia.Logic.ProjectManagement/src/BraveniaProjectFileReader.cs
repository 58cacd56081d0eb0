/*
 * Loads a Bravenia project file into a BraveniaProjectData's disc model and contents model, and
 * collects the files it finds missing or needing conversion. ReadProjectFile reads the XML once,
 * forward only, with an XmlTextReader. Boolean flags record which list it is inside. Disc, menu,
 * slideshow, opening-movie and music settings go straight to the disc model. Tray media, chapters
 * and playlists are first gathered into local lists. The bulk changes to the contents model are
 * then posted to the UI dispatcher one at a time. After each post the reading thread waits on
 * addTrayContentEvent, which the UI-side method sets when it has finished. Online album playlists
 * stay in a field until GetOnlinePlaylist hands them out.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows.Threading;

using Bravenia.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// Reads the XML project format through the ProjectFileReader base. The base supplies the
    /// document, the namespace manager, the dispatcher, the cancel flag, the file lists and the
    /// wait event used here.
    /// </summary>
    public class BraveniaProjectFileReader : ProjectFileReader
    {
        /// <summary>
        /// XPath expressions use the bravenia prefix, so they must be evaluated with a namespace
        /// manager that maps that prefix, as JudgeProjectType does with m_nsmgr.
        /// </summary>
        public const string XML_NODE_CONTENTSOURCE = "/bravenia:vcmxml/bravenia:sceneList[@type=\"contentTray\"]";
        public const string XML_NODES_PLAYLISTDATA = "/bravenia:vcmxml/bravenia:sceneList";
        /// <summary>
        /// Ends with an opening quote, so a caller must append the source path and the closing
        /// quote and bracket before it is a valid XPath.
        /// </summary>
        public const string XML_NODE_CONTENTINFO   = "/bravenia:vcmxml/bravenia:contents/bravenia:content[@sourcePath=\"";
        public const string XML_NODE_DISC_INFO     = "/bravenia:vcmxml/bravenia:applicationDefinition[@type=\"clicktoDiscEditorProjectFile\"]";
        /// <summary>
        /// Start index for the Substring that pulls a content ID out of a playlist item's
        /// sourcePath in ReadProjectFile.
        /// </summary>
        public const int    ID_START               = 83;
        /// <summary>
        /// Subtracted from the sourcePath length to give the Substring length. With a 100-character
        /// path, the ID is the 15 characters starting at index 83.
        /// </summary>
        public const int    ID_EXTRA_LENGTH        = 85;
        /// <summary>
        /// Returned as it is by GetVECData.
        /// </summary>
        private ArrayList m_mediaList;
        /// <summary>
        /// Hands a playlist from CreatPlayList to the next AddMediaSourceToPlayList call.
        /// AddMediaSourceToPlayList resets it to null, so each playlist must be created just before
        /// its contents are added.
        /// </summary>
        private PlaylistData playListData = null;
        /// <summary>
        /// Online album playlists found in the project. Rebuilt by each ReadProjectFile call, then
        /// emptied and set to null by GetOnlinePlaylist.
        /// </summary>
        private ArrayList m_onlinePlayList;

        /// <summary>
        /// These four delegate types match the UI-side methods below. Each method can post itself
        /// to the dispatcher when it is called from another thread.
        /// </summary>
        private delegate void UpdateAddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList);
        private delegate void UpdateAddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray);
        private delegate void UpdateCreatPlayList(ContentsModel contentsModel, FileType playlistType, string name);
        private delegate void UpdateSetDiscType(ContentsModel contentsModel, DiscType discType);

        #region 创建开场影片、背景音乐

        /// <summary>
        /// Applies an opening-movie node taken from a DOM document to the disc model. It sets the
        /// auto-creation flag and the opposite template-change flag. It then reads every sourcePath
        /// under the node's first child's first child into the opening-movie list. A null node
        /// changes nothing.
        /// </summary>
        private void ParseOpenningMoviePart(DiscModel discModel, XmlNode openningMovieinfo)
        {
            int index;
            string videoFullPath;
            XmlNode movie;
            XmlNodeList movieList;
            ArrayList DefaultOpenningMovie = null;

            // When the node is null, nothing is touched and the disc model keeps its previous
            // opening-movie settings.
            if(openningMovieinfo != null)
            {
                //取得是否自动选入影片的标记
                string boolValue = this.GetAttributeValue(openningMovieinfo, "useAutoCreation");

                // Convert.ToBoolean gives false for a null string and accepts only "True" or
                // "False" in any case. Any other text throws FormatException.
                discModel.GetOpenningMovie().SetAutoCreationFlag(
                    Convert.ToBoolean(boolValue));

                // The template may be changed only when auto creation is off. true maps to byte 0,
                // which is false; false maps to byte 1, which is true.
                byte bDiscChanged = Convert.ToBoolean(boolValue) ? (byte)0 : (byte)1;
                discModel.GetDiscTemplate().SetCanChangeFlag(Convert.ToBoolean(bDiscChanged));
                if (openningMovieinfo.HasChildNodes)
                {

                    // Expects two wrapper levels between the info node and the movie entries. The
                    // entries are the children of the first child's first child.
                    movieList = openningMovieinfo.ChildNodes[0].ChildNodes[0].ChildNodes;
                    DefaultOpenningMovie = new ArrayList();
                    // Paths are stored in document order, and no existence check is made on them
                    // here.
                    for (index = 0; index < movieList.Count; index++)
                    {

                        movie = movieList[index];
                        videoFullPath = this.GetAttributeValue(movie, "sourcePath");

                        DefaultOpenningMovie.Add(videoFullPath);

                    }
                    // Only called when the node has children, so an empty node leaves the existing
                    // opening-movie list as it was.
                    discModel.GetOpenningMovie().SetOpenningMovie(DefaultOpenningMovie);

                }

            }
        }

        /// <summary>
        /// Runs on the UI thread. Called from another thread, it reposts itself with the same
        /// arguments through BeginInvoke, and on the UI thread CheckAccess then returns true.
        /// Setting addTrayContentEvent releases the reading thread that is waiting after the post.
        /// </summary>
        private void SetDiscType(ContentsModel contentsModel, DiscType discType)
        {
            if (m_uiDispatcher.CheckAccess())
            {
                contentsModel.SetDiscType(discType);
                addTrayContentEvent.Set();
            }
            else
            {
                object[] patams = { discType };
                // BeginInvoke's params overload calls the delegate with contentsModel first,
                // followed by the elements of the array. The call is therefore
                // SetDiscType(contentsModel, discType).
                m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(SetDiscType), contentsModel, patams);
            }
        }

        /// <summary>
        /// Adds the collected tray files to the contents model on the UI thread and then sets the
        /// event. Like SetDiscType, it reposts itself when called from another thread.
        /// </summary>
        private void AddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray)
        {
            if (m_uiDispatcher.CheckAccess())
            {
                // The error details that AddMediaSource writes back through ref are not looked at
                // here, so a partial failure does not stop the load.
                SourceAddError retValue = new SourceAddError();
                contentsModel.AddMediaSource(contentsTray, null, false, true, ref retValue);
                addTrayContentEvent.Set();
            }
            else
            {
                object[] patams = { contentsTray };
                m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(AddMediaSourceToTray), contentsModel, patams);
            }
        }

        /// <summary>
        /// Creates a named playlist of the given type on the UI thread. It keeps the result in
        /// playListData for the AddMediaSourceToPlayList call that follows, and then sets the
        /// event.
        /// </summary>
        private void CreatPlayList(ContentsModel contentsModel, FileType playlistType, string name)
        {
            if (m_uiDispatcher.CheckAccess())
            {
                // The reading thread waits on the event before posting the next step, so this
                // assignment is complete before AddMediaSourceToPlayList reads the field.
                playListData = contentsModel.CreatePlaylist(playlistType, name, false);
                addTrayContentEvent.Set();
            }
            else
            {
                object[] patams = { playlistType, name };
                m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(CreatPlayList), contentsModel, patams);
            }

        }

        /// <summary>
        /// Adds the given content IDs to the playlist that CreatPlayList made last, then clears
        /// playListData so that no later playlist can use it.
        /// </summary>
        private void AddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList)
        {
            if (m_uiDispatcher.CheckAccess())
            {
                contentsModel.AddMediaFile(playList, playListData, false);
                playListData = null;
                addTrayContentEvent.Set();
            }
            else
            {
                object[] patams = { playList };
                m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList),contentsModel, patams );
            }
        }

        /// <summary>
        /// 解析幻灯片设定
        /// </summary>
        /// <param name="discModel"></param>
        /// <param name="slideshowSettingNode"></param>
        private void ParseSlideShowPart(DiscModel discModel, XmlNode slideshowSettingNode)
        {
            // Applies a slideshow node taken from a DOM document, and returns at once on null.
            // Each flag is set only when its attribute is non-empty, so missing attributes keep
            // the disc model's current values. Child nodes decide where the music list lies. With
            // one child, the music list is under that child. With two, the first child holds the
            // transition and plugin IDs and the second holds the music. With more than two, the
            // method returns after the flags are set and the audio list is left unchanged.
            if (slideshowSettingNode == null)
            {
                return;
            }

            // 取得播放时间
            int j;
            string videoFullPath;
            XmlNode movie;
            XmlNodeList movieList;
            tagFileInfo missingfileinfo;
            string boolValue, showCaption, transitionModeRandom, playTime;
            // Read before the flags, but applied last, after the checks for a non-empty value.
            playTime = this.GetAttributeValue(slideshowSettingNode, "playTime");

            boolValue = this.GetAttributeValue(slideshowSettingNode, "useBgm");
            transitionModeRandom = this.GetAttributeValue(slideshowSettingNode, "transitionModeRandom");
            showCaption = this.GetAttributeValue(slideshowSettingNode, "dateTimeIntoSubtitle");
            if (!String.IsNullOrEmpty(boolValue))
            {
                // 取得是否自动调节背景音乐时间的标志
                discModel.GetSlideShow().SetAutoAdjustFlag(
                    Convert.ToBoolean(boolValue));
            }

            if (!String.IsNullOrEmpty(showCaption))
            {
                 //取得动画标题，是否显示日期
                  discModel.GetSlideShow().SetShowingCaptionCase(
                     Convert.ToBoolean(showCaption));
            }

            if (!String.IsNullOrEmpty(transitionModeRandom))
            {
                // 取得是否随机过场动画
                discModel.GetSlideShow().SetRandomtransitionUseCase(
                    Convert.ToBoolean(transitionModeRandom));
		    }

            if (!String.IsNullOrEmpty(playTime))
            {
                // Parsed as a signed int and then cast to uint, so a negative playTime wraps to a
                // large span. For example, "-1" becomes 4294967295.
                discModel.GetSlideShow().SetShowPictureSpan((uint)
                    Convert.ToInt32(playTime));
            }
            // 取得当前过场动画的插件ID和过场动画ID
            XmlNodeList transTypeList = slideshowSettingNode.ChildNodes;
            // With no child nodes, the transition IDs and the audio list are left as they were.
            if (transTypeList.Count > 0)
            {
                XmlNode transType;
                int transTypeIndex;
                string audioTilte;
                ArrayList AudioFile = null;
                if (transTypeList.Count == 1)
                {
                    transTypeIndex = 0;
                }
                else if (transTypeList.Count == 2)
                {
                    transTypeIndex = 1;

                    transType = slideshowSettingNode.ChildNodes[0];

                    // 取得过场动画的ID
                    string transition = this.GetAttributeValue(transType, "transitionGuid");

                    discModel.GetSlideShow().SetTransitionID(transition);

                    // 取得插件ID
                    string pluginID = this.GetAttributeValue(transType, "plugGuid");

                    discModel.GetSlideShow().SetPluginID(pluginID);
                }
                else
                {
                    return;
                }

                MusicInfo musicInfo = null;
                // Music entries sit under the first child of the chosen child node.
                movieList = slideshowSettingNode.ChildNodes[transTypeIndex].ChildNodes[0].ChildNodes;
                AudioFile = new ArrayList();
                for (j = 0; j < movieList.Count; j++)
                {
                    movie = movieList[j];
                    videoFullPath = this.GetAttributeValue(movie, "sourcePath");
                    // Only files present on disk become MusicInfo entries. Each missing one is
                    // recorded in the base file list as MUSIC_NOT_EXIST, and ReadProjectFile later
                    // reports that list to its caller.
                    if (new System.IO.FileInfo(videoFullPath).Exists)
                    {
                        audioTilte = this.GetAttributeValue(movie, "title");
                        musicInfo = new MusicInfo();
                        musicInfo.MusicPath = videoFullPath;
                        musicInfo.MusicTitle = audioTilte;
                        AudioFile.Add(musicInfo);
                    }
                    else
                    {
                        missingfileinfo = new tagFileInfo();
                        missingfileinfo.filePath = videoFullPath;
                        missingfileinfo.fileType = enumFileType.MUSIC_NOT_EXIST;
                        base.m_fileList.Add(missingfileinfo);
                    }
                }
                // Replaces the slideshow's audio list even when every file was missing, which
                // leaves the list empty.
                discModel.GetSlideShow().SetAudioFile(AudioFile);
            }
        }

        /// <summary>
        /// Maps a discInformation node's type attribute to a DISC_FORMAT. A null node, or any type
        /// other than "DVDVideo", "HDMV" or "BD-J", gives CP_DiscFormat_Unknown. The match is exact
        /// and case-sensitive.
        /// </summary>
        private DISC_FORMAT GetDiscType(XmlNode discInfo)
        {
            DISC_FORMAT retValue;

            if (discInfo != null)
            {
                string discTypeStr = GetAttributeValue(discInfo, "type");

                if (discTypeStr == "DVDVideo")
                {
                    retValue = DISC_FORMAT.CP_DiscFormat_DVD_VIDEO;
                }
                else if (discTypeStr == "HDMV")
                {
                    retValue = DISC_FORMAT.CP_DiscFormat_BD_HDMV;
                }
                else if (discTypeStr == "BD-J")
                {
                    retValue = DISC_FORMAT.CP_DiscFormat_BD_BDJ;
                }
                else
                {
                    retValue = DISC_FORMAT.CP_DiscFormat_Unknown;
                }
            }
            else
            {
                retValue = DISC_FORMAT.CP_DiscFormat_Unknown;
            }

            return retValue;
        }

        #endregion

        #region ProjectFileReader成员

        /// <summary>
        /// Override that returns 0 and leaves the model unchanged. ReadProjectFile fills the
        /// contents model itself while it streams.
        /// </summary>
        protected override int ParseContentsModelPart(ContentsModel contentsModel, PlaylistData playlist)
        {
            return 0;
        }

        /// <summary>
        /// Same as the overload above: returns 0 and does nothing.
        /// </summary>
        protected override int ParseContentsModelPart(ContentsModel contentsModel)
        {
            return 0;
        }
        /// <summary>
        /// The bool return is marshalled as a single byte (U1) for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool JudgeProjectType()
        {
            try
            {

                // The file counts as this project type only when the root XPath from the base
                // matches in m_xmlDocument with the namespace manager.
                XmlNode root = m_xmlDocument.SelectSingleNode(XML_NODE_ROOT, m_nsmgr);
                if (root == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            // Reached only when the XPath query throws. Any exception is taken to mean that the
            // file is not this project type.
            return false;


        }

        /// <summary>
        /// Appends the online playlists from the last ReadProjectFile to the caller's list, then
        /// empties the field and sets it to null. It must come after a read, and only once per
        /// read, because the field's Count is read without a null check.
        /// </summary>
        public override void GetOnlinePlaylist(ArrayList onlinePlaylistList)
        {
            int onlinePPlayListCount = m_onlinePlayList.Count;
            for (int i = 0; i < onlinePPlayListCount; i++)
            {
                OnlinePlayList item = (OnlinePlayList)m_onlinePlayList[i];
                onlinePlaylistList.Add(item);

            }
            m_onlinePlayList.Clear();
            m_onlinePlayList = null;
        }
        #endregion

        /// <summary>
        /// playListData is already null from its initializer. This repeats that state explicitly.
        /// </summary>
        public BraveniaProjectFileReader()
        {
            playListData = null;
        }

        /// <summary>
        /// Parses the project file at filePath into projectData. It returns PROJECT_FILE_NOT_EXIST
        /// for null arguments or a missing file. It returns PROJECT_PROPERTY_NOT_EXIST when a tray
        /// item's resolved path ends in .xml and the contents model has no properties for it.
        /// Otherwise it returns PROJECT_SUCCESS, including after a cancel. Missing and
        /// to-be-converted files are appended to needConvertedFileList. It must run off the UI
        /// thread, because it blocks on addTrayContentEvent while the dispatcher does the model
        /// updates.
        /// </summary>
        public override int ReadProjectFile(BraveniaProjectData projectData, string filePath, ref ArrayList needConvertedFileList)
        {
            if ((null == projectData) || (null == filePath))
            {
                return (int)PROJECT_ERROR.PROJECT_FILE_NOT_EXIST;
            }
            //获取工程文件路径是否是正确合法
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                return (int)PROJECT_ERROR.PROJECT_FILE_NOT_EXIST;
            }

            // The old project data is cleared on the UI thread before anything is read. The wait
            // that follows keeps parsing from starting until ClearProjectData has run and set the
            // event.
            m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateClearProjectData(ClearProjectData), projectData);

            addTrayContentEvent.WaitOne();
            XmlTextReader xmlReader = new XmlTextReader(filePath);
            // A null resolver stops the reader from loading external DTDs or entities that the
            // project file refers to.
            xmlReader.XmlResolver = null;
            DiscModel discModel = projectData.GetDiscModel();
            ContentsModel contentsModel = projectData.GetContentsModel();
            
            try
            {
                
                // Set between the start and end of a non-empty contents element. While it is set,
                // content elements are stored as EXIF records.
                bool isMediaList = false;
                // Set inside a non-empty movie, image or movieAndImage sceneList. While it is set,
                // item elements become playlist content IDs.
                bool isKeepReadMedia = false;
                // Set inside a non-empty backGroundMovieInformation element, so content elements
                // become opening-movie paths.
                bool isReadingOpenning = false;
                // Set inside a non-empty backGroundMusic element, so content elements become
                // slideshow music.
                bool isReadingBGM = false;

                // Set inside a non-empty contentTray sceneList. Item elements there become
                // MediaFileProperty entries for the tray.
                bool isContentTrayList = false;
                ArrayList DefaultOpenningMovie = null;
                ArrayList AudioFile = null;
                ArrayList MediaFileList = null;
                // Per-file metadata from the contents section. Tray items are later matched to
                // these records by source path, so contents must come before the tray in the file
                // for the metadata to be applied.
                Collection<SimpleContentInfo> mediaExifList = null;
                // The record that originalDateTime, import, image and gps elements currently write
                // into. It is cleared when its content element ends.
                SimpleContentInfo mediaExifInfo = null;
                // Playlists are collected here during the read and created in the model only after
                // the whole file has been parsed.
                Collection<SimplePlayListInfo> trayPlayList = new Collection<SimplePlayListInfo>();

                // Throws away online playlists left from an earlier read that GetOnlinePlaylist
                // never collected.
                if (m_onlinePlayList != null)
                {
                    m_onlinePlayList.Clear();
                    m_onlinePlayList = null;
                }
                m_onlinePlayList = new ArrayList();
                SimplePlayListInfo trayMediaPlayListInfo = null;
                OnlinePlayList onlinePlayList = null;
                string strServiceId;
                tagFileInfo missingfileinfo;

                // The unit attribute of the content tray sceneList. When it is "msec", scene in
                // and out points are stored as seconds fields rather than frame positions.
                string unitType = null;
                string gFileName = null;
                // True when the converted-file cache list could be loaded. Only then are .gif and
                // .dvr-ms items looked up in the cache for a converted copy.
                bool isGIFFileConverted = false;
                MidFileXmlReader midCacheFileXmlReader = new MidFileXmlReader();

                MediaFileProperty mediaFile = null;
                // Chapters for the current tray item. A new collection is made for each non-empty
                // item, and scene elements add to it.
                Collection<Chapter> cutInfo = null;
                // Set when a file that needs conversion has no cached copy. This stops model
                // lookups and chapter updates for that item.
                bool isMissingFile = false;
                bool isMovie = false;
                if (true == midCacheFileXmlReader.GetConvertedFileList())
                {
                    isGIFFileConverted = true;
                }
                // Set once a discInformation element has been read. After a cancel, the loop keeps
                // reading only until this becomes true.
                bool bDiscSetup = false;

                VMPFileAnalyzer vmpc = new VMPFileAnalyzer();
                string bdmv_inner_path = null;
                // The project path is handed to VMPFileAnalyzer before the XML pass, and its
                // by-ref output is received in bdmv_inner_path.
                vmpc.parserVMSProjectFile(filePath, ref bdmv_inner_path);

                while (xmlReader.Read()) //读到文档结東
                {
                    // After a cancel, every node is skipped except a discInformation element, so
                    // that the disc format and title are still set. Once that element has been
                    // read, the loop ends.
                    if (m_IsCancel)
                    {
                        if (bDiscSetup)
                        {
                            break;
                        }
                        if (xmlReader.NodeType != XmlNodeType.Element || xmlReader.Name != "discInformation")
                        {
                            continue;
                        }
                    }

                    switch (xmlReader.NodeType)
                    {
                        
                        case XmlNodeType.Element:
                            
                            // A contents element inside the opening-movie or music sections is a
                            // nested list. It does not start the EXIF media list.
                            if (xmlReader.Name == "contents")
                            {
                                if (isReadingOpenning || isReadingBGM)
                                {

                                    break;
                                }
                                // An empty contents element has no end tag, so setting the flag
                                // here would leave it set for the rest of the file.
                                if (!xmlReader.IsEmptyElement)
                                {
                                    isMediaList = true;
                                    mediaExifList = new Collection<SimpleContentInfo>();
                                }
                            }
                            else if (xmlReader.Name == "content")
                            {
                                // The active flag decides what a content element means: opening
                                // movie first, then music, then media metadata.
                                if (isReadingOpenning)
                                {
                                    string strOpenning = xmlReader.GetAttribute("sourcePath");
                                    if (DefaultOpenningMovie != null)
                                    {
                                        DefaultOpenningMovie.Add(strOpenning);
                                    }
                                }
                                else if (isReadingBGM)
                                {
                                    string AudioPath = xmlReader.GetAttribute("sourcePath");
                                    if (!String.IsNullOrEmpty(AudioPath))
                                    {
                                        // Music files missing on disk are recorded as
                                        // MUSIC_NOT_EXIST and left out of the audio list.
                                        if (new System.IO.FileInfo(AudioPath).Exists)
                                        {
                                            string AudioTilte = xmlReader.GetAttribute("title");
                                            MusicInfo musicInfo = new MusicInfo();
                                            musicInfo.MusicPath = AudioPath;
                                            musicInfo.MusicTitle = AudioTilte;
                                            if (null != AudioFile)
                                            {
                                                AudioFile.Add(musicInfo);
                                            }
                                        }
                                        else
                                        {
                                            missingfileinfo = new tagFileInfo();
                                            missingfileinfo.filePath = AudioPath;
                                            missingfileinfo.fileType = enumFileType.MUSIC_NOT_EXIST;
                                            m_fileList.Add(missingfileinfo);
                                        }
                                    }

                                }
                                else if (isMediaList)   //判断是否为图片和影像列表
                                {
                                    mediaExifInfo = new SimpleContentInfo();
                                    mediaExifInfo.SourcePath = xmlReader.GetAttribute("sourcePath");

                                    if (mediaExifList != null)
                                    {
                                        mediaExifList.Add(mediaExifInfo);
                                    }
                                }
                            }
                            else if (xmlReader.Name == "originalDateTime")
                            {
                                if (mediaExifInfo != null)
                                {
                                    mediaExifInfo.OriginalDateTime = xmlReader.GetAttribute("dateTime");
                                }
                            }
                            else if (xmlReader.Name == "import")
                            {
                                if (mediaExifInfo != null)
                                {
                                    mediaExifInfo.GroupGuid = xmlReader.GetAttribute("groupGuid");
                                }
                            }
                            else if (xmlReader.Name == "image")
                            {
                                if (mediaExifInfo != null)
                                {
                                    mediaExifInfo.Image = xmlReader.GetAttribute("orientation");
                                }
                            }
                            else if (xmlReader.Name == "gps")
                            {
                                if (mediaExifInfo != null)
                                {
                                    mediaExifInfo.MapDatum = xmlReader.GetAttribute("mapDatum");
                                    // Parsed with the invariant culture, so "35.5" reads the same
                                    // under every locale. A missing attribute converts to 0.
                                    mediaExifInfo.Latitude = Convert.ToDouble(xmlReader.GetAttribute("latitude"), System.Globalization.CultureInfo.InvariantCulture);
                                    mediaExifInfo.Longitude = Convert.ToDouble(xmlReader.GetAttribute("longitude"), System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                            else if (xmlReader.Name == "sceneList")
                            {
                                // The type attribute decides what the sceneList holds. Any other
                                // type sets no flag, so its items are ignored.
                                string type = xmlReader.GetAttribute("type");
                                if (type == "contentTray")
                                {
                                    unitType = xmlReader.GetAttribute("unit");
                                    if (!xmlReader.IsEmptyElement)
                                    {
                                        isContentTrayList = true;
                                        MediaFileList = new ArrayList();
                                    }
                                }
                                else if (type == "movie")
                                {
                                    trayMediaPlayListInfo = new SimplePlayListInfo();
                                    trayMediaPlayListInfo.PlayListType = FileType.FILETYPE_MOVIE;
                                    trayMediaPlayListInfo.Name = xmlReader.GetAttribute("name");
                                    // The playlist is added even when the element is empty, so
                                    // empty playlists are still created later.
                                    trayPlayList.Add(trayMediaPlayListInfo);
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        trayMediaPlayListInfo = null;
                                    }
                                    else
                                    {
                                        isKeepReadMedia = true;
                                    }
                                }
                                else if (type == "image")
                                {
                                    trayMediaPlayListInfo = new SimplePlayListInfo();
                                    trayMediaPlayListInfo.PlayListType = FileType.FILETYPE_PHOTO;
                                    trayMediaPlayListInfo.Name = xmlReader.GetAttribute("name");
                                    trayPlayList.Add(trayMediaPlayListInfo);
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        trayMediaPlayListInfo = null;
                                    }
                                    else
                                    {
                                        isKeepReadMedia = true;
                                    }
                                }
                                else if (type == "movieAndImage")
                                {
                                    trayMediaPlayListInfo = new SimplePlayListInfo();
                                    trayMediaPlayListInfo.PlayListType = FileType.FILETYPE_PIC_AND_MOVIE;
                                    trayMediaPlayListInfo.Name = xmlReader.GetAttribute("name");
                                    trayPlayList.Add(trayMediaPlayListInfo);
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        trayMediaPlayListInfo = null;
                                    }
                                    else
                                    {
                                        isKeepReadMedia = true;
                                    }
                                }
                                else if (type == "onlineAlbumPicasa")
                                {
                                    onlinePlayList = new OnlinePlayList();
                                    onlinePlayList.PlayListType = FileType.FILETYPE_PICASA;
                                    onlinePlayList.Name = xmlReader.GetAttribute("name");
                                    strServiceId = xmlReader.GetAttribute("serviceId");
                                    // A missing serviceId converts to 0. A non-numeric one throws,
                                    // which ends the read through the finally block.
                                    onlinePlayList.ServiceId = Convert.ToInt32(strServiceId);
                                    onlinePlayList.ServiceType = 1;
                                    onlinePlayList.AlbumId = xmlReader.GetAttribute("albumId");
                                    m_onlinePlayList.Add(onlinePlayList);
                                    // Online playlists are complete at their start tag. Nothing
                                    // reads their children, and no flag is set.
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        onlinePlayList = null;
                                    }
                                }
                                else if (type == "onlineAlbumMsnLive")
                                {
                                    onlinePlayList = new OnlinePlayList();
                                    onlinePlayList.PlayListType = FileType.FILETYPE_MSNLIVE;
                                    onlinePlayList.Name = xmlReader.GetAttribute("name");
                                    strServiceId = xmlReader.GetAttribute("serviceId");
                                    onlinePlayList.ServiceId = Convert.ToInt32(strServiceId);
                                    onlinePlayList.ServiceType = 0;
                                    onlinePlayList.AlbumId = xmlReader.GetAttribute("albumId");
                                    m_onlinePlayList.Add(onlinePlayList);
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        onlinePlayList = null;
                                    }
                                }
                            }
                            else if (xmlReader.Name == "item")
                            {
                                if (isContentTrayList)
                                {
                                    mediaFile = new MediaFileProperty();
                                    mediaFile.State = FileState.FILESTATE_ENABLE;
                                    // The numeric ID is everything in the guid from index 23
                                    // onward. That remainder must parse as an int, or
                                    // Convert.ToInt32 throws.
                                    string ID = xmlReader.GetAttribute("guid").Substring(23);
                                    mediaFile.ID = Convert.ToInt32(ID);
                                    string fileSource = xmlReader.GetAttribute("sourcePath");
                                    isMovie = false;
                                    isMissingFile = false;
                                    FileInfo finfo = new FileInfo(fileSource);
                                    // Only items whose file exists are added to MediaFileList and
                                    // so reach the tray. Missing ones are still built here so that
                                    // their ID can be recorded as damaged.
                                    if (finfo.Exists)
                                    {
                                        MediaFileList.Add(mediaFile);
                                        // Used both to skip the title for videos and to pick the
                                        // kind of cached conversion that is looked up.
                                        isMovie = MediaFileManager.GetInstance().IsVideo(fileSource);
                                        if (!isMovie)
                                        {

                                            string title = xmlReader.GetAttribute("title");
                                            if (null != title)
                                            {
                                                mediaFile.Title = title;
                                            }
                                        }

                                        // .dvr-ms and .gif files are not used directly. Their full
                                        // path becomes a converted copy from the cache, and the
                                        // original path is kept in PreConvertedPath.
                                        if (!finfo.Extension.ToLower().Equals(".dvr-ms") && !finfo.Extension.ToLower().Equals(".gif"))
                                        {
                                            mediaFile.FileFullPath = fileSource;
                                        }
                                        else
                                        {
                                            if (finfo.Extension.ToLower().Equals(".gif"))
                                            {
                                                mediaFile.Type = FileType.FILETYPE_PHOTO;
                                            }
                                            // With no cache list, every such file is reported as
                                            // NEED_CONVERTED. FileFullPath is left unset, so the
                                            // model lookup below is skipped.
                                            if (!isGIFFileConverted)
                                            {
                                                missingfileinfo = new tagFileInfo();
                                                missingfileinfo.filePath = fileSource;
                                                missingfileinfo.fileType = enumFileType.NEED_CONVERTED;
                                                m_fileList.Add(missingfileinfo);
                                            }
                                            else
                                            {
                                                gFileName = "";
                                                if (!midCacheFileXmlReader.SearchConvertedFile(fileSource, ref gFileName, isMovie))
                                                {
                                                    missingfileinfo = new tagFileInfo();
                                                    missingfileinfo.filePath = fileSource;
                                                    missingfileinfo.fileType = enumFileType.NEED_CONVERTED;
                                                    m_fileList.Add(missingfileinfo);
                                                    isMissingFile = true;
                                                }
                                                else
                                                {
                                                    mediaFile.FileFullPath = gFileName;

                                                }
                                            }
                                            mediaFile.PreConvertedPath = fileSource;
                                        }


                                        // Items are checked against the model only when they
                                        // resolved to a real path. A GIF whose cached copy was not
                                        // found is skipped.
                                        if (!isMissingFile && mediaFile.FileFullPath != null && mediaFile.FileFullPath != "")
                                        {
                                            // Copies the out point and duration from properties
                                            // the model already holds for this path. OriDuration
                                            // and Duration both start at that value.
                                            MediaFileProperty videoContent = contentsModel.GetFileProp(mediaFile.FileFullPath);
                                            if (null != videoContent)
                                            {
                                                mediaFile.OutPointFrame = videoContent.OutPointFrame;
                                                mediaFile.OriDuration = videoContent.Duration;
                                                mediaFile.Duration = mediaFile.OriDuration;

                                            }

                                            string strFileName = mediaFile.FileFullPath;
                                            // Takes the last four characters for a
                                            // case-insensitive check. "clip.XML" gives ".XML",
                                            // which matches ".xml".
                                            strFileName = strFileName.Substring(strFileName.Length - 4);
                                            if (null == videoContent && string.Compare(strFileName, ".xml", true) == 0)
                                            {
                                                // An .xml item with no stored properties stops the
                                                // whole read. The finally block still closes the
                                                // reader, but no model updates are posted.
                                                return (int)PROJECT_ERROR.PROJECT_PROPERTY_NOT_EXIST;
                                            }
                                        }

                                    }
                                    else
                                    {

                                        missingfileinfo = new tagFileInfo();
                                        missingfileinfo.filePath = fileSource;
                                        missingfileinfo.fileType = enumFileType.CONTENT_NOT_EXIST;
                                        // Gives the missing item an empty path and records its ID
                                        // in m_damagedFileList. Playlist items with that ID are
                                        // then dropped.
                                        mediaFile.FileFullPath = "";//空源文件不显示名称
                                        m_fileList.Add(missingfileinfo);
                                        m_damagedFileList.Add(mediaFile.ID);
                                    }
                                    // Only a non-empty item can have scene children. An empty item
                                    // keeps whatever cutInfo held before, and its end handler does
                                    // not run.
                                    if (!xmlReader.IsEmptyElement)
                                    {
                                        cutInfo = new Collection<Chapter>();

                                    }
                                    if (mediaExifList != null && mediaExifList.Count > 0)
                                    {
                                        // Takes the first EXIF record whose source path matches. A
                                        // converted file is matched by its pre-conversion path,
                                        // because the metadata refers to the original file.
                                        for (int index = 0; index < mediaExifList.Count; ++index)
                                        {
                                            bool isSourceFileReady = false;
                                            if (String.IsNullOrEmpty(mediaFile.PreConvertedPath)) //matched original file path.
                                            {
                                                isSourceFileReady = (mediaFile.FileFullPath == mediaExifList[index].SourcePath);
                                            } //matched cached file path.
                                            else
                                            {
                                                isSourceFileReady = (mediaFile.PreConvertedPath == mediaExifList[index].SourcePath);

                                            }
                                            if (isSourceFileReady)
                                            {
                                                if (mediaExifList[index].OriginalDateTime != null)
                                                {
                                                    // Parsed with the current culture and written back
                                                    // with DateTime.ToString, so the stored text follows
                                                    // the local format.
                                                    DateTime dtTime = Convert.ToDateTime(mediaExifList[index].OriginalDateTime);
                                                    mediaFile.TakenTime = dtTime.ToString();
                                                }
                                                // Orientation is applied only to still images.
                                                if (!isMovie && mediaExifList[index].Image != null)
                                                {
                                                    mediaFile.Direction = Convert.ToInt32(mediaExifList[index].Image);
                                                }
                                                if (!string.IsNullOrEmpty(mediaExifList[index].GroupGuid))
                                                {
                                                    mediaFile.GroupGuid = mediaExifList[index].GroupGuid;
                                                }
                                                // GPS is copied only when both values are under 200.
                                                // No real latitude or longitude reaches 200.
                                                if (mediaExifList[index].Latitude < 200 && mediaExifList[index].Longitude < 200)
                                                {
                                                    mediaFile.MapDatum = mediaExifList[index].MapDatum;
                                                    mediaFile.Latitude = mediaExifList[index].Latitude;
                                                    mediaFile.Longitude = mediaExifList[index].Longitude;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (isKeepReadMedia)
                                {
                                    // Only empty item elements are read inside a playlist
                                    // sceneList.
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        string strGUIDSource = xmlReader.GetAttribute("sourcePath");
                                        // Cuts the content ID out of sourcePath with ID_START and
                                        // ID_EXTRA_LENGTH. The ID is compared as text with the
                                        // damaged IDs, then converted to int and added to the
                                        // playlist.
                                        string strdamageID = strGUIDSource.Substring(ID_START, (strGUIDSource.Length - ID_EXTRA_LENGTH));
                                        bool isDamaged = false;
                                        // The loop runs to the end even after a match. Any match
                                        // marks the item as damaged.
                                        for (int i = 0; i < m_damagedFileList.Count; i++)
                                        {
                                            if (m_damagedFileList[i].ToString().Equals(strdamageID))
                                            {
                                                isDamaged = true;
                                            }
                                        }
                                        if (!isDamaged)
                                        {
                                            trayMediaPlayListInfo.ContentList.Add(Convert.ToInt32(strdamageID));
                                        }
                                    }


                                }
                            }
                            else if (xmlReader.Name == "scene")
                            {
                                // Only self-closing scene elements become chapters. Each is added
                                // to cutInfo for the tray item that is open.
                                Chapter chapter = new Chapter();
                                if (xmlReader.IsEmptyElement)
                                {
                                    string strTitle = xmlReader.GetAttribute("title");
                                    chapter.Name = strTitle;
                                    string strState = xmlReader.GetAttribute("state");
                                    // A state other than "0" or "1" leaves CutState at the Chapter
                                    // default.
                                    if (strState == "0")
                                    {
                                        chapter.CutState = false;
                                    }
                                    else if (strState == "1")
                                    {
                                        chapter.CutState = true;
                                    }
                                    Int64 inPoint = Convert.ToInt64(xmlReader.GetAttribute("inPoint"));
                                    Int64 outPoint = Convert.ToInt64(xmlReader.GetAttribute("outPoint"));
                                    // Positions are frame positions unless the tray's unit is
                                    // "msec". In that case the same numbers go to StartSec and
                                    // EndSec.
                                    if (unitType != "msec")
                                    {
                                        chapter.StartPosition = inPoint;
                                        chapter.EndPosition = outPoint;
                                    }
                                    else
                                    {

                                        chapter.StartSec = inPoint;
                                        chapter.EndSec = outPoint;

                                    }
                                    Int64 thumbNailPTS = Convert.ToInt64(xmlReader.GetAttribute("ThumbnailFrame"));
                                    chapter.ThumbnailFrameNum = thumbNailPTS;
                                    // matchingId becomes the chapter ID. When it is missing, it
                                    // converts to 0.
                                    int matchingID = Convert.ToInt32(xmlReader.GetAttribute("matchingId"));
                                    chapter.ID = matchingID;
                                    cutInfo.Add(chapter);

                                }
                            }
                            else if (xmlReader.Name == "discInformation")
                            {
                                // Same mapping as GetDiscType(XmlNode). The result also goes into
                                // m_discType, which later decides the contents model's disc type.
                                string type_str = xmlReader.GetAttribute("type");
                                if (type_str == "DVDVideo")
                                {
                                    m_discType = DISC_FORMAT.CP_DiscFormat_DVD_VIDEO;
                                }
                                else if (type_str == "HDMV")
                                {
                                    m_discType = DISC_FORMAT.CP_DiscFormat_BD_HDMV;
                                }
                                else if (type_str == "BD-J")
                                {
                                    m_discType = DISC_FORMAT.CP_DiscFormat_BD_BDJ;
                                }
                                else
                                {
                                    m_discType = DISC_FORMAT.CP_DiscFormat_Unknown;
                                }
                                discModel.GetDiscFormat().SetDiscFormat(m_discType);

                                string discTitle = xmlReader.GetAttribute("title");
                                discModel.SetDiscTitle(discTitle);
                                // Marks the disc setup as done. Once this is set, a cancel ends
                                // the loop at the next node.
                                bDiscSetup = true;
                            }
                            else if (xmlReader.Name == "menuInformation")
                            {
                                String themeId = xmlReader.GetAttribute("themeId");
                                String cateId = xmlReader.GetAttribute("categoryId");
                                Int32 index = Convert.ToInt32(xmlReader.GetAttribute("themeIndex"));
                                bool isWideMenu = Convert.ToBoolean(xmlReader.GetAttribute("themeAspect"));
                                String path = xmlReader.GetAttribute("bgmPath");
                                String fontName = xmlReader.GetAttribute("fontFaceName");

                                // A missing bgmPath means custom music with no path. An empty one
                                // means the template's default music. A path to a missing file is
                                // reported and treated as custom with no path. An existing file is
                                // used as it is.
                                if (path == null)
                                {

                                    path = "";
                                    discModel.GetTemplateDetailSetting().SetMusicType(TEMPLATE_BACKGROUND_MUSIC.TM_BGM_TYPR_CUSTOM);
                                }
                                else if (string.IsNullOrEmpty(path))
                                {
                                    discModel.GetTemplateDetailSetting().SetMusicType(TEMPLATE_BACKGROUND_MUSIC.TM_BGM_TYPE_DEFAULT);
                                }
                                else if (!System.IO.File.Exists(path))
                                {
                                    missingfileinfo = new tagFileInfo();
                                    missingfileinfo.filePath = path;
                                    missingfileinfo.fileType = enumFileType.TEMPLATE_BGM_NOT_EXIST;
                                    m_fileList.Add(missingfileinfo);
                                    path = "";
                                    discModel.GetTemplateDetailSetting().SetMusicType(TEMPLATE_BACKGROUND_MUSIC.TM_BGM_TYPR_CUSTOM);
                                }
                                else
                                {
                                    discModel.GetTemplateDetailSetting().SetMusicType(TEMPLATE_BACKGROUND_MUSIC.TM_BGM_TYPE_EXIST);
                                }

                                discModel.GetTemplateDetailSetting().SetMusicPath(path);
                                discModel.GetTemplateDetailSetting().SetCurrentFont(fontName);
                                discModel.GetDiscTemplate().SetCategoryID(cateId);
                                discModel.GetDiscTemplate().SetTemplateID(themeId);
                                discModel.GetDiscTemplate().SetTemplateIndex(index);
                                discModel.GetDiscTemplate().SetWideMenu(isWideMenu);
                            }
                            else if (xmlReader.Name == "backGroundMovieInformation")
                            {
                                //设置片头自动调整位置
                                String useAutoAdjust = xmlReader.GetAttribute("useAutoCreation");
                                // Same rule as ParseOpenningMoviePart: auto creation on means the
                                // template may not be changed.
                                discModel.GetOpenningMovie().SetAutoCreationFlag
                                     (Convert.ToBoolean(useAutoAdjust));

                                byte bDiscChanged = Convert.ToBoolean(useAutoAdjust) ? (byte)0 : (byte)1;
                                discModel.GetDiscTemplate().SetCanChangeFlag(Convert.ToBoolean(bDiscChanged));

                                // The list is created only for a non-empty element. Its content
                                // children are collected until the backGroundMovie end tag stores
                                // the list.
                                if (!xmlReader.IsEmptyElement)
                                {
                                    isReadingOpenning = true;
                                    DefaultOpenningMovie = new ArrayList();
                                }
                            }
                            else if (xmlReader.Name == "slideShowInformation")
                            {

                                String playTime = xmlReader.GetAttribute("playTime");
                                String strBGMTime = xmlReader.GetAttribute("useBgm");
                                string transitionModeRandom = xmlReader.GetAttribute("transitionModeRandom");
                                string dateTimeIntoSubtitle = xmlReader.GetAttribute("dateTimeIntoSubtitle");
                                string useShuffle = xmlReader.GetAttribute("useShuffle");

                                if (!String.IsNullOrEmpty(strBGMTime))
                                {
                                    // 取得是否自动调节背景音乐时间的标志
                                    discModel.GetSlideShow().SetAutoAdjustFlag(
                                        Convert.ToBoolean(strBGMTime));
                                }

                                if (!String.IsNullOrEmpty(dateTimeIntoSubtitle))
                                {
                                    //取得动画标题，是否显示日期
                                    discModel.GetSlideShow().SetShowingCaptionCase(
                                       Convert.ToBoolean(dateTimeIntoSubtitle));
                                }

                                if (!String.IsNullOrEmpty(transitionModeRandom))
                                {
                                    // 取得是否随机过场动画
                                    discModel.GetSlideShow().SetRandomtransitionUseCase(
                                        Convert.ToBoolean(transitionModeRandom));
                                }

                                if (!String.IsNullOrEmpty(playTime))
                                {
                                    // 取得播放时间
                                    discModel.GetSlideShow().SetShowPictureSpan((uint)
                                        Convert.ToInt32(playTime));
                                }

                                // Any non-empty value other than the exact text "No" turns shuffle
                                // on.
                                if (!String.IsNullOrEmpty(useShuffle))
                                {
                                    if (useShuffle == "No")
                                    {
                                        discModel.GetSlideShow().SetShufState(false);
                                    }
                                    else
                                    {
                                        discModel.GetSlideShow().SetShufState(true);
                                    }
                                }
                            }
                            else if (xmlReader.Name == "transitionUnit")
                            {
                                // 取得过场动画的ID
                                string transition = xmlReader.GetAttribute("transitionGuid");
                                discModel.GetSlideShow().SetTransitionID(transition);

                                // 取得插件ID
                                string pluginID = xmlReader.GetAttribute("plugGuid");
                                discModel.GetSlideShow().SetPluginID(pluginID);

                            }
                            else if (xmlReader.Name == "backGroundMusic")
                            {
                                // Music content children are collected only for a non-empty
                                // element. The list is stored at its end tag.
                                if (!xmlReader.IsEmptyElement)
                                {
                                    isReadingBGM = true;
                                    AudioFile = new ArrayList();
                                }
                            }
                            break;
                        case XmlNodeType.EndElement:
                            
                            if (xmlReader.Name == "contents")
                            {
                                if (isMediaList)
                                {
                                    isMediaList = false;
                                }
                            }
                            else if (xmlReader.Name == "content")
                            {
                                // Clears the current record so that later originalDateTime, gps
                                // and similar elements cannot attach to a finished content entry.
                                if (isMediaList)
                                {
                                    mediaExifInfo = null;
                                }
                            }
                            else if (xmlReader.Name == "backGroundMovie")
                            {
                                isReadingOpenning = false;
                                discModel.GetOpenningMovie().SetOpenningMovie(DefaultOpenningMovie);
                            }
                            else if (xmlReader.Name == "backGroundMusic")
                            {
                                isReadingBGM = false;
                                discModel.GetSlideShow().SetAudioFile(AudioFile);
                            }
                            //读取视频架上的视频章节信息
                            if (xmlReader.Name == "item")
                            {
                                if (isContentTrayList)
                                {
                                    if (cutInfo != null && cutInfo.Count > 0)
                                    {
                                        mediaFile.AddChapter(cutInfo);
                                        if (!isMissingFile && mediaFile.FileFullPath != null && mediaFile.FileFullPath != "")
                                        {
                                            contentsModel.UpdateVideoCutInfo(mediaFile);
                                        }
                                    }
                                }
                            }
                            else if (xmlReader.Name == "sceneList")
                            {
                                // Closing a tray or playlist sceneList resets its flag and the
                                // current object, so later items are no longer treated as members.
                                if (isContentTrayList)
                                {
                                    isContentTrayList = false;
                                    mediaFile = null;
                                }
                                else if (isKeepReadMedia)
                                {
                                    isKeepReadMedia = false;
                                    trayMediaPlayListInfo = null;

                                }
                            }
                            break;
                    }
                }
                // When no tray media were gathered, progress jumps to half, because the tray step
                // that follows has nothing to add.
                if (!m_IsCancel)
                {
                    if (m_ProgressObj != null)
                    {
                        if (MediaFileList == null || MediaFileList.Count == 0)
                        {
                            m_ProgressObj.NotifyProgressValue(100 / 2);
                        }
                    }
                }
                // The disc type is always applied, even after a cancel. Each post is followed by a
                // wait, so the UI steps run one at a time and in order.
                DiscType contentsModelDiscType = base.GetDiscType(m_discType);
                object[] patam = { contentsModelDiscType };
                m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(SetDiscType), contentsModel, patam);
                addTrayContentEvent.WaitOne();
                if (!m_IsCancel)
                {
                    // Only items whose files exist are in MediaFileList. The list is null when the
                    // project had no non-empty content tray.
                    object[] patamTray = { MediaFileList };
                    m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(AddMediaSourceToTray), contentsModel, patamTray);
                    addTrayContentEvent.WaitOne();
                }
                if (!m_IsCancel)
                {
                    // For each playlist, it is created first and then filled.
                    // AddMediaSourceToPlayList depends on the playListData that the preceding
                    // CreatPlayList left behind.
                    for (int i = 0; i < trayPlayList.Count; i++)
                    {
                        if (!m_IsCancel)
                        {
                            object[] patamPLList = { trayPlayList[i].PlayListType, trayPlayList[i].Name };
                            m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(CreatPlayList), contentsModel, patamPLList);
                            addTrayContentEvent.WaitOne();
                        }
                        
                        if (!m_IsCancel)
                        {
                            // Playlists without content IDs are created but not filled, and
                            // playListData keeps the created playlist until the next fill.
                            if (trayPlayList[i].ContentList.Count > 0)
                            {
                                object[] parList = { trayPlayList[i].ContentList };
                                m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList), contentsModel, parList);
                                addTrayContentEvent.WaitOne();
                            }
                        }
                    }
                }
            }
            finally
            {
                if (xmlReader != null) 
                {
                    // Closing the reader here releases the file handle on every exit, including
                    // early returns and exceptions.
                    xmlReader.Close();
                    xmlReader = null;
                }

            }

            // The namespace manager is disposed only when its runtime type implements IDisposable.
            IDisposable disposable = m_nsmgr as IDisposable;
            if (disposable != null)
                disposable.Dispose();
            int value = 0;
            // Copies every recorded missing or to-be-converted entry into the caller's list,
            // including entries added by the Parse helper methods.
            if (value < m_fileList.Count)
            {
                do
                {
                    needConvertedFileList.Add(m_fileList[value]);
                    value++;
                }
                while (value < m_fileList.Count);
            }

            // Returned even when the read was cancelled, so the caller has to check the cancel
            // state itself.
            return (int)PROJECT_ERROR.PROJECT_SUCCESS;
        }

        /// <summary>
        /// Returns the list reference itself, not a copy.
        /// </summary>
        public override ArrayList GetVECData()
        {
            return m_mediaList;
        }

        /// <summary>
        /// Passes the disposing flag straight to the base class. No resources of its own are
        /// released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }

        }

    }
}
