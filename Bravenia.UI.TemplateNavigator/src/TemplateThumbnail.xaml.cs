/*
 * Shows a disc template as a still image and, once selected, cross-fades to a looping preview
 * video while a background track plays through PlayManager. SetTemplate must run first: it stores
 * the still, movie and audio paths, hands the shared MediaPlayer to templateMovie and decides
 * whether there is a separate video. Select (or DoEvent) starts playback and the fades, and
 * Deselect fades back and stops the audio. Both go through _status under _lockObject, so repeated
 * calls and late animation callbacks are ignored. Volume and mute changes go to the MediaPlayer
 * and, when audio is present, to PlayManager.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Bravenia.Logic.DiscEditor;
using System.Text.RegularExpressions;
using Bravenia.Model;
using PbResource;
using ASProxy;

namespace Bravenia.UI.TemplateNavigator
{
    /// <summary>
    /// Interaction logic for TemplateThumbnail.xaml
    /// </summary>
    public partial class TemplateThumbnail : UserControl, INotifyPropertyChanged, IDisposable,IEventItem
    {
        private StringLoader newStringLoader = new StringLoader();

        /// <summary>
        /// Matched against the lowercased movie path, and the $ anchor requires the extension at
        /// the end, so "clip.MP4" lowered to "clip.mp4" matches.
        /// </summary>
        private const string VIDEO_FILE_EXTENSIONS = @"(.wmv|.m2t|.m2ts|.mpg|.mpeg|.mp4|.avi|.mmv)$";
        /// <summary>
        /// Matched against the lowercased audio path the same way, and only a match leads to
        /// PlayManager being given the file.
        /// </summary>
        private const string AUDIO_FILE_EXTENSIONS = @"(.oma|.aa3|.wav|.mp3|.ac3|.m4a)$";

        private const string TEMPLATE_INFO_BDJ_STR_1 = "TEMPLATE_INFO_BDJ_STR_1";
        private const string TEMPLATE_INFO_BDMV_STR_VIDEO = "TEMPLATE_INFO_BDMV_STR_VIDEO";
        private const string TEMPLATE_INFO_BDMV_STR_PICTURE = "TEMPLATE_INFO_BDMV_STR_PICTURE";
        
        /// <summary>
        /// Resource keys passed to StringLoader.GetString for the caption and message of the error
        /// box shown when PlayManager refuses to play the audio.
        /// </summary>
        private const string ID_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";
        private const string SLD_MUSIC_EDIT_2_E_1 = "DISC_MSG_CANT_PLAY_MUSIC";

        /// <summary>
        /// AVCHD uses the smaller size and every other format the larger one; Template_Loaded
        /// applies the chosen pair as both the size and the minimum size.
        /// </summary>
        private const double DVD_WINDOW_HEIGHT = 146;
        private const double DVD_WINDOW_WIDTH = 206;
        private const double BD_WINDOW_HEIGHT = 180;
        private const double BD_WINDOW_WIDTH = 270;

        #region 变量声明

        /// <summary>
        /// Raised by InitializeTemplComplate at the end of each Start that passes its guards, with
        /// a null sender.
        /// </summary>
        public event EventHandler CheckAudioEnd;

        private bool _isAudioCheckEnd = false;

        private MediaPlayer _player;

        /// <summary>
        /// Started when the movie is opened and stopped by MediaOpened or MediaFailed, so it spans
        /// the open time.
        /// </summary>
        private Stopwatch _elapsedTime = new Stopwatch();

        /// <summary>
        /// Goes from Unknown to Starting to Started, and from Stopping to Stopped; it is read and
        /// written only under _lockObject in Start, Stop and their animation callbacks.
        /// </summary>
        private TemplateStatus _status = TemplateStatus.Unknown;

        private TemplateInfo _templateInfo;

        private string _imagePath;
        private string _moviePath;
        private string _audioPath;
        /// <summary>
        /// Defaults to 100, which MediaPlayer sees as full volume after the division by 100.
        /// </summary>
        private double _currentVolume = 100;

        private DISC_FORMAT DiscFormat { get; set; }

        private bool _isMuting = false;

        /// <summary>
        /// Once CheckContainVideo has run, this is true only when the movie path differs from the
        /// still path and ends in a video extension; it gates the fades in Start and Stop.
        /// </summary>
        private bool _containVideo = true;
        /// <summary>
        /// Set from the result of PlayManager's Start command; it gates the PlayManager calls in
        /// the volume, mute, stop and media-event code.
        /// </summary>
        private bool _containAudio = false;

        /// <summary>
        /// Set once the movie opens, so CheckContainAudio can start the audio at once instead of
        /// waiting for MediaOpened.
        /// </summary>
        private bool _isVideoOpenedSucced = false;

        // 用于同步的锁对象。
        private object _lockObject = new Object();

        #endregion
        #region 属性

        public WhichRadioButton currentVHMode
        {
            get; 
            set;
        }

        /// <summary>
        /// Null when no template has been set.
        /// </summary>
        public LGuid TemplateGuid
        {
            get
            {
                if (_templateInfo != null)
                {
                    return _templateInfo.TemplateGuid;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns 0 when no template has been set.
        /// </summary>
        public int TemplateIndex
        {
            get
            {
                if (_templateInfo != null)
                {
                    return (int)_templateInfo.TemplateIndex;
                }
                else
                {
                    return 0;
                }
            }
        }

        public bool CanChangeBackground
        {
            get
            {
                return _templateInfo != null ? _templateInfo.CanChangeAble : false;
            }
        }

        public bool IsMuting
        {
            get
            {
                return _isMuting;
            }
            set
            {
                // The flag is stored even without a player, so CheckContainAudio can pass it to
                // PlayManager later; PlayManager is told only when audio was found.
                _isMuting = value;
                if (_player != null)
                {
                    _player.IsMuted = value;
                    if (_containAudio)
                    {
                        PlayManager.ExcuteCommand(PlayCommand.Mute, _isMuting);
                    }
                }
            }
        }

        public double Volume
        {
            get
            {
                return _currentVolume;
            }
            set
            {
                // For example, setting 50 gives MediaPlayer.Volume 0.5, while PlayManager receives
                // 50 unchanged.
                _currentVolume = value;
                if (_player != null)
                {
                    _player.Volume = value / 100;
                    if (_containAudio)
                    {
                        PlayManager.ExcuteCommand(PlayCommand.Volume, value);
                    }
                }                    
            }
       }

        /// <summary>
        /// Becomes true after the first Start that passes its guards and stays true.
        /// </summary>
        public bool isAudioCheckEnd
        {
            get
            {
                return _isAudioCheckEnd;
            }
        }
        #endregion
        #region 构造函数
        public TemplateThumbnail()
        {
            InitializeComponent();
            
            // One MediaPlayer lives for the control's lifetime: Start opens it lazily and Dispose
            // closes it.
            _player = new MediaPlayer();
            _player.MediaOpened +=_player_MediaOpened;
            _player.MediaEnded += _player_MediaEnded;
            _player.MediaFailed += _player_MediaFailed;
        }
        #endregion
        #region 接口

        public void SetTemplate(TemplateInfo templateInfo, DISC_FORMAT discFormat)
        {
            // Template_Loaded reads DiscFormat later to size the control.
            DiscFormat = discFormat;

            _templateInfo = templateInfo;            
            // A null template clears the DataContext and leaves the paths and the player
            // untouched.
            this.DataContext = _templateInfo;

            if (templateInfo != null)
            {
                _imagePath = templateInfo.ThumbnailStillPath;
                _moviePath = templateInfo.ThumbnailPath;
                _audioPath = templateInfo.Audiofile;

                // templateMovie renders this shared player, so Start and Stop only need to drive
                // _player.
                templateMovie.Player = _player;

                CheckContainVideo();
            }
        }

        /// <summary>
        /// The status guards in Start and Stop turn repeated Select or Deselect calls into no-ops.
        /// </summary>
        public void Select()
        {
            Start();
        }

        public void Deselect()
        {
            Stop();
        }

        public void SetMute(bool isMute)
        {
            if (_player == null)
            {
                return;
            }

            // Muting here zeroes the volume instead of setting IsMuted and leaves _currentVolume
            // and _isMuting unchanged, so unmuting restores the volume; for example, 80 becomes
            // 0.8 on the player.
            if (isMute)
            {
                _player.Volume = 0;
                if (_containAudio)
                {
                    PlayManager.ExcuteCommand(PlayCommand.Volume, 0);
                }
            }
            else
            {
                _player.Volume = _currentVolume / 100;
                if (_containAudio)
                {
                    PlayManager.ExcuteCommand(PlayCommand.Volume, _currentVolume);
                }
            }
        }

        #endregion
        #region 方法


        /// <summary>
        /// A template whose movie path equals its still path (ignoring case) has no separate video;
        /// otherwise the movie path must also end in a listed extension. A null still or movie path
        /// throws at the Equals call.
        /// </summary>
        private void CheckContainVideo()
        {
            _containVideo = !_imagePath.Equals(_moviePath, StringComparison.OrdinalIgnoreCase);
            if (_containVideo)
            {
                Regex tempRegex = new Regex(VIDEO_FILE_EXTENSIONS);
                if (tempRegex.IsMatch(_moviePath.ToLower()))
                {
                    _containVideo = true;
                }
                else
                {
                    _containVideo = false;
                }
            }
        }

        /// <summary>
        /// Hands the audio file to PlayManager and starts it. Playback begins here only if the
        /// video has already opened; otherwise _player_MediaOpened issues Play, and a refused Play
        /// shows an error box.
        /// </summary>
        private void CheckContainAudio()
        {
            Regex tempRegex = new Regex(AUDIO_FILE_EXTENSIONS);
            if (tempRegex.IsMatch(_audioPath.ToLower()))
            {
                PlayManager.CreatePlayMediaSource(_audioPath);
                // The volume is reset to 100 here rather than taken from _currentVolume, while the
                // mute flag is carried over.
                PlayManager.CurrentVolume = 100;
                PlayManager.IsMute = _isMuting;

                _containAudio = PlayManager.ExcuteCommand(PlayCommand.Start);
                if (_containAudio && _isVideoOpenedSucced)
                {
                    bool isCanPlay = PlayManager.ExcuteCommand(PlayCommand.Play);
                    if (!isCanPlay)
                    {                                                
                        //不支持的音频
                        string message = newStringLoader.GetString(SLD_MUSIC_EDIT_2_E_1);
                        string caption = newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME);
                        MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }            
        }

        private void Start()
        {
            lock (_lockObject)
            {
                // Without a player or a loaded still image nothing starts and _status keeps its
                // value.
                if (_player == null || templateImage.ImageSource == null)
                {
                    return;
                }

                // Starting counts as running too, so a Select during the fade-in is ignored.
                if (_status == TemplateStatus.Started || _status == TemplateStatus.Starting)
                {
                    return;
                }

                _status = TemplateStatus.Starting;
                // The movie is opened only on the first Start; later starts reuse the loaded
                // source and only rewind.
                if (_player.Source == null)
                {
                    _elapsedTime.Reset();
                    _elapsedTime.Start();
                    _player.Open(new Uri(_moviePath));
                }

                _player.Position = new TimeSpan(0);
                _player.Play();

                // Fades the video in over one second. Its Completed handler promotes Starting to
                // Started, leaves Stopping and Stopped alone so a Deselect during the fade wins,
                // and pauses the player for any other status.
                DoubleAnimation thumbnailAnimation = new DoubleAnimation(1, TimeSpan.FromMilliseconds(1000));
                thumbnailAnimation.Completed += (d, e) =>
                {
                    lock (_lockObject)
                    {
                        switch (_status)
                        {
                            case TemplateStatus.Starting:
                                _status = TemplateStatus.Started;
                                break;
                            case TemplateStatus.Started:
                            case TemplateStatus.Stopping:
                            case TemplateStatus.Stopped:
                                break;
                            default:
                                _player.Pause();
                                break;
                        }
                    }
                };


                // Without a separate video neither fade runs and the still stays visible, so this
                // Completed handler never fires and _status stays Starting.
                if (_containVideo)
                {
                    MovieBorder.BeginAnimation(UIElement.OpacityProperty, thumbnailAnimation, HandoffBehavior.SnapshotAndReplace);
                }

                DoubleAnimation backgroundAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(1000));
                if (_containVideo)
                {
                    ImageBorder.BeginAnimation(UIElement.OpacityProperty, backgroundAnimation, HandoffBehavior.SnapshotAndReplace);                    
                }

                // Audio is set up again on every start because Stop releases the PlayManager
                // source.
                CheckContainAudio();                    

                _isAudioCheckEnd = true;
                // Tells CheckAudioEnd listeners that the audio check has finished, still inside
                // the lock.
                this.InitializeTemplComplate();
            }
        }

        private void Stop()
        {
            lock (_lockObject)
            {
                if (_player == null || templateImage.ImageSource == null)
                {
                    return;
                }

                // Stopping also blocks a repeat, so a second Deselect during the fade-out is
                // ignored.
                if (TemplateStatus.Stopping == _status || TemplateStatus.Stopped == _status)
                {
                    return;
                }

                _status = TemplateStatus.Stopping;

                // The fade-out lasts 500 ms, half as long as the fade-in.
                DoubleAnimation thumbnailAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(500));
                if (_containVideo)
                {
                    MovieBorder.BeginAnimation(UIElement.OpacityProperty, thumbnailAnimation, HandoffBehavior.SnapshotAndReplace);
                }

                DoubleAnimation backgroundAnimation = new DoubleAnimation(1, TimeSpan.FromMilliseconds(500));
                // With a separate video, the player is paused only when the 500 ms fade back to the
                // still ends and no Start has intervened; otherwise the Start that replaced it keeps
                // playing.
                backgroundAnimation.Completed += (d, e) =>
                {
                    lock (_lockObject)
                    {
                        switch (_status)
                        {
                            case TemplateStatus.Stopping:
                                _player.Pause();
                                _status = TemplateStatus.Stopped;
                                break;
                            default:
                                break;
                        }
                    }
                };

                if (_containVideo)
                {
                    ImageBorder.BeginAnimation(UIElement.OpacityProperty, backgroundAnimation, HandoffBehavior.SnapshotAndReplace);
                }
                else
                {
                    // No fade runs without a separate video, so the player is paused at once.
                    _player.Pause();
                    _status = TemplateStatus.Stopped;
                }

                // Audio stops and its source is released at once, without waiting for the fade.
                if (_containAudio)
                {
                    PlayManager.ExcuteCommand(PlayCommand.Stop);
                    PlayManager.ReleaseSource();
                }
            }
        }

        private void ToolTip_Opened(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The first successful open starts any audio that CheckContainAudio held back because the
        /// video was not ready.
        /// </summary>
        private void _player_MediaOpened(object sender, EventArgs e)
        {
            _elapsedTime.Stop();
            _isVideoOpenedSucced = true;

            if (_containAudio)
            {
                PlayManager.ExcuteCommand(PlayCommand.Play);
            }
        }

        /// <summary>
        /// Loops the preview: Stop rewinds to the start and Play restarts. The audio is seeked to 0
        /// only when there is both audio and video, which keeps the two aligned on each loop.
        /// </summary>
        private void _player_MediaEnded(object sender, EventArgs e)
        {
            _player.Stop();
            _player.Play();  
            if (_containAudio && _containVideo)
            {
                  PlayManager.ExcuteCommand(PlayCommand.Seek, 0);
            }
        }

        /// <summary>
        /// Only stops the timer; _isVideoOpenedSucced stays false, so audio waits for a
        /// MediaOpened.
        /// </summary>
        private void _player_MediaFailed(object sender, ExceptionEventArgs e)
        {
            _elapsedTime.Stop();
        }
        #endregion

        /// <summary>
        /// Sizes the control by format and fits the inner grid to an aspect ratio. BD at 16:9 gives
        /// 270−18=252 wide by 252×9/16=141.75 high, and BD in 4:3 mode gives 214 by 160.5 with
        /// 28-pixel side margins. DVD formats get the 270 width and always 16:9; only AVCHD gets
        /// 206 by 146.
        /// </summary>
        private void Template_Loaded(object sender, RoutedEventArgs e)
        {
            if (DISC_FORMAT.AVCHD == DiscFormat)
            {
                this.Width = DVD_WINDOW_WIDTH;
                this.Height = DVD_WINDOW_HEIGHT;

                this.MinWidth = DVD_WINDOW_WIDTH;
                this.MinHeight = DVD_WINDOW_HEIGHT;
            }
            else
            {
                this.Width = BD_WINDOW_WIDTH;
                this.Height = BD_WINDOW_HEIGHT;
                this.MinWidth = BD_WINDOW_WIDTH;
                this.MinHeight = BD_WINDOW_HEIGHT;
            }

            if(DiscFormat==DISC_FORMAT.DVD||DISC_FORMAT.DVD_SINGLE==DiscFormat)
            {
                grid.Width = this.Width - 18;
                grid.Height = grid.Width * 9 / 16;
            }
            else
            {
                if (WhichRadioButton.RBtn4_3 == currentVHMode)
                {
                    grid.Width = this.Width - 56;
                    grid.Height = grid.Width * 3 / 4;
                    grid.Margin = new Thickness(28, 9, 28, 0);
                }
                else
                {
                    grid.Width = this.Width - 18;
                    grid.Height = grid.Width * 9 / 16;
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Stops and closes the player, detaches the opened and ended handlers, and releases the
        /// PlayManager source even when no audio was found.
        /// </summary>
        public void Dispose()
        {
            if (_player != null)
            {
                _player.Stop();
                _player.Close();
                _player.MediaOpened -= _player_MediaOpened;
                _player.MediaEnded -= _player_MediaEnded;
            }

            templateMovie.Player = null;

            PlayManager.ReleaseSource();
        }

        #endregion

        /// <summary>
        /// IEventItem entry point; it does the same as Select.
        /// </summary>
        public void DoEvent()
        {
            Select();
        }

        public void InitializeTemplComplate()
        {
            if (this.CheckAudioEnd != null)
            {
                this.CheckAudioEnd(null, new EventArgs());
            }
        }
    }
}
