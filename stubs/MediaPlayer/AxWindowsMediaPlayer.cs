// Stand-in for the Windows Media Player ActiveX control (AxWindowsMediaPlayer) and the
// Microsoft.MediaPlayer.Interop types the forms use. It makes no sound: it keeps the state a real
// player keeps. Setting URL starts playing; the file plays for its duration (read from a WAV header,
// divided by settings.rate) and then stops by itself. StatusChange is raised at each change of state.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.MediaPlayer.Interop;

namespace Microsoft.MediaPlayer.Interop
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public interface IWMPMedia
    {
        string sourceURL { get; }
        double duration { get; }
    }

    public interface IWMPPlaylist
    {
        void clear();
        void appendItem(IWMPMedia media);
        IWMPMedia this[int index] { get; }
    }
}

namespace AxMicrosoft.MediaPlayer.Interop
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        public event EventHandler StatusChange;

        private readonly Timer m_Timer = new Timer();
        private string m_Url = "";
        private WMPPlayState m_State = WMPPlayState.wmppsUndefined;
        private DateTime m_Started;

        public AxWindowsMediaPlayer()
        {
            settings = new Settings();
            Ctlcontrols = new PlayerControls(this);
            m_Timer.Tick += delegate { Ctlcontrols.currentPosition = Duration(m_Url); SetState(WMPPlayState.wmppsStopped); };
        }

        public AxHost.State OcxState { get; set; }
        public Settings settings { get; private set; }
        public PlayerControls Ctlcontrols { get; private set; }
        public WMPPlayState playState { get { return m_State; } }

        public string URL
        {
            get { return m_Url; }
            set
            {
                m_Url = value ?? "";
                Ctlcontrols.currentPosition = 0;
                if (m_Url.Length > 0) Ctlcontrols.play(); else Ctlcontrols.stop();
            }
        }

        /// <summary>
        /// Both arguments are ignored and an empty playlist comes back, whereas the real control's
        /// newPlaylist names the playlist and, given a url, loads the playlist's items from it.
        /// </summary>
        public IWMPPlaylist newPlaylist(string name, string url) { return new Playlist(); }
        public IWMPMedia newMedia(string url) { return new Media(url); }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The length in seconds of a WAV file; 0 for a file that isn't there or isn't WAV.</summary>
        public static double Duration(string path)
        {
            try
            {
                byte[] head = new byte[44];
                using (FileStream fs = File.OpenRead(path))
                {
                    if (fs.Read(head, 0, 44) < 44 || head[0] != 'R' || head[8] != 'W') return 0;
                    int byteRate = BitConverter.ToInt32(head, 28);
                    return byteRate > 0 ? (fs.Length - 44) / (double)byteRate : 0;
                }
            }
            catch (Exception) { return 0; }
        }

        private void SetState(WMPPlayState state)
        {
            m_Timer.Stop();
            if (state == WMPPlayState.wmppsPlaying)
            {
                double rate = settings.rate > 0 ? settings.rate : 1;
                double left = (Duration(m_Url) - Ctlcontrols.currentPosition) / rate;
                m_Started = DateTime.Now;
                m_Timer.Interval = Math.Max(1, (int)(left * 1000));
                m_Timer.Start();
            }
            m_State = state;
            if (StatusChange != null) StatusChange(this, EventArgs.Empty);
        }

        public class Settings
        {
            public Settings() { rate = 1; volume = 50; }
            public double rate { get; set; }
            public int volume { get; set; }
        }

        public class PlayerControls
        {
            private readonly AxWindowsMediaPlayer m_Player;
            internal PlayerControls(AxWindowsMediaPlayer player) { m_Player = player; }
            /// <summary>
            /// Here this is only a stored number. It does not advance while playing (it changes
            /// only on pause, on stop and at the end-of-file tick), and setting it neither seeks
            /// nor moves the stop timer. The real control's position moves with playback, and
            /// setting it seeks.
            /// </summary>
            public double currentPosition { get; set; }

            public void play()
            {
                if (m_Player.m_Url.Length == 0) return;
                if (m_Player.m_State == WMPPlayState.wmppsStopped) currentPosition = 0;
                m_Player.SetState(WMPPlayState.wmppsPlaying);
            }

            public void pause()
            {
                if (m_Player.m_State != WMPPlayState.wmppsPlaying) return;
                currentPosition += (DateTime.Now - m_Player.m_Started).TotalSeconds * m_Player.settings.rate;
                m_Player.SetState(WMPPlayState.wmppsPaused);
            }

            public void stop()
            {
                if (m_Player.m_State == WMPPlayState.wmppsUndefined) return;
                currentPosition = 0;
                m_Player.SetState(WMPPlayState.wmppsStopped);
            }
        }

        private class Media : IWMPMedia
        {
            public Media(string url) { sourceURL = url; }
            public string sourceURL { get; private set; }
            public double duration { get { return Duration(sourceURL); } }
        }

        private class Playlist : IWMPPlaylist
        {
            private readonly System.Collections.Generic.List<IWMPMedia> m_Items = new System.Collections.Generic.List<IWMPMedia>();
            public void clear() { m_Items.Clear(); }
            public void appendItem(IWMPMedia media) { m_Items.Add(media); }
            public IWMPMedia this[int index] { get { return m_Items[index]; } }
        }
    }
}
