/*
 * Keeps one process-wide MediaPlayer for template music and drives it through a command switch.
 * CreatePlayMediaSource must run before any command: it closes the previous player, makes a new
 * one that takes the stored volume and mute, and marks the source failed if MediaFailed fires.
 * Start only opens the source, so Play is needed afterwards. Volume and mute stay in static fields
 * even with no player and are applied to the next one made.
 */
using System;
using System.Windows.Media;

namespace Bravenia.UI.TemplateNavigator
{
    public enum TemplateStatus
    {
        Unknown,
        Starting,
        Started,
        Stopping,
        Stopped
    }

    public enum WhichRadioButton
    {
        RBtn4_3,
        RBtn16_9
    }

    public interface IEventItem
    {
        void DoEvent();
    }

    public enum PlayCommand
    {
        Start,
        Play,
        Stop,
        Volume,
        Mute,
        Seek
    }

    /// <summary>
    /// Plays the template music through one MediaPlayer. Volume is 0-100, Mute takes a bool and
    /// Seek milliseconds.
    /// </summary>
    public static class PlayManager
    {
        private static MediaPlayer m_player;
        private static Uri m_source;
        private static bool m_isFailed;
        /// <summary>
        /// Held on the 0-100 scale; MediaPlayer.Volume takes 0-1, so 100 becomes 1.0 and 50 becomes
        /// 0.5.
        /// </summary>
        private static double m_currentVolume = 100;
        private static bool m_isMute;

        public static double CurrentVolume
        {
            get { return m_currentVolume; }
            set
            {
                m_currentVolume = value;
                if (m_player != null)
                {
                    m_player.Volume = value / 100;
                }
            }
        }

        public static bool IsMute
        {
            get { return m_isMute; }
            set
            {
                m_isMute = value;
                if (m_player != null)
                {
                    m_player.IsMuted = value;
                }
            }
        }

        public static void CreatePlayMediaSource(string path)
        {
            ReleaseSource();
            m_source = new Uri(path, UriKind.RelativeOrAbsolute);
            m_isFailed = false;
            m_player = new MediaPlayer();
            // Once this fires, every later ExcuteCommand returns false until a new source is
            // created.
            m_player.MediaFailed += (sender, e) => m_isFailed = true;
            m_player.Volume = m_currentVolume / 100;
            m_player.IsMuted = m_isMute;
        }

        /// <summary>
        /// With no parameter, Volume sets 0 and Mute sets false, because Convert turns null into 0
        /// and false; Seek goes to the start.
        /// </summary>
        public static bool ExcuteCommand(PlayCommand command)
        {
            return ExcuteCommand(command, null);
        }

        /// <summary>
        /// Returns whether the command took: false with no source or once the source failed.
        /// </summary>
        public static bool ExcuteCommand(PlayCommand command, object parameter)
        {
            if (m_player == null || m_isFailed)
            {
                return false;
            }
            switch (command)
            {
                case PlayCommand.Start:
                    m_player.Open(m_source);
                    break;
                case PlayCommand.Play:
                    m_player.Play();
                    break;
                case PlayCommand.Stop:
                    m_player.Stop();
                    break;
                case PlayCommand.Volume:
                    // Goes through the property so the value is both stored and scaled: 30 is kept
                    // as 30 and becomes 0.3 on the player.
                    CurrentVolume = Convert.ToDouble(parameter);
                    break;
                case PlayCommand.Mute:
                    IsMute = Convert.ToBoolean(parameter);
                    break;
                case PlayCommand.Seek:
                    // The parameter is milliseconds: 1500 seeks to 1.5 seconds.
                    m_player.Position = TimeSpan.FromMilliseconds(Convert.ToDouble(parameter));
                    break;
            }
            return true;
        }

        public static void ReleaseSource()
        {
            if (m_player != null)
            {
                m_player.Close();
                // Cleared so that every command returns false until a new source is made.
                m_player = null;
            }
            m_source = null;
        }
    }
}
