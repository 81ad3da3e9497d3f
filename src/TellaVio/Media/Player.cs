/*
 * Plays one melody file through WPF's MediaPlayer and keeps IsOpen, IsPlaying and IsPaused true to
 * what it is doing. Create it on the application's UI thread. A melody that ends or fails closes.
 */
using System;

namespace TellaVio.Media
{
    public class Player
    {
        private readonly System.Windows.Media.MediaPlayer player = new System.Windows.Media.MediaPlayer();

        public Player()
        {
            player.MediaEnded += (s, e) => Close();
            player.MediaFailed += (s, e) => Close();
        }

        public bool IsOpen { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }

        /// <summary>
        /// Opens the file and plays it; a newly opened file starts at its beginning.
        /// </summary>
        public void Play(string file)
        {
            player.Open(new Uri(file, UriKind.Absolute));
            IsOpen = true;
            Play(false);
        }

        /// <summary>
        /// Plays the open melody, from the start when fromStart is set, else from where it paused.
        /// </summary>
        public void Play(bool fromStart)
        {
            if (!IsOpen) return;
            if (fromStart) player.Position = TimeSpan.Zero;
            player.Play();
            IsPlaying = true;
            IsPaused = false;
        }

        public void Pause()
        {
            if (!IsPlaying) return;
            player.Pause();
            IsPlaying = false;
            IsPaused = true;
        }

        public void Close()
        {
            player.Close();
            IsOpen = IsPlaying = IsPaused = false;
        }
    }
}
