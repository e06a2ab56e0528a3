using System.Media;

namespace Common.Settings
{
    /// <summary>
    /// Plays the program's sounds. The drop sound that ships is a blank placeholder.
    /// </summary>
    public class SoundWorker
    {
        private SoundWorker()
        {
        }

        public static SoundWorker Instance { get; } = new SoundWorker();

        /// <summary>
        /// Played when images are dropped in; it does not wait for the sound to end.
        /// </summary>
        public void PlayDrop()
        {
            var stream = typeof(SoundWorker).Assembly.GetManifestResourceStream("Common.Settings.Resources.drop.wav");
            new SoundPlayer(stream).Play();
        }
    }
}
