using System.IO;
using System.Media;

namespace 质量效应3汉化补丁
{
    // The background music.
    public static class Form1
    {
        // True while the music plays.
        public static bool bgm = true;
        static SoundPlayer player;

        public static void Play()
        {
            // Mono's SoundPlayer plays nothing from the resource's unmanaged stream, so it gets a copy.
            MemoryStream wav = new MemoryStream();
            Properties.Resources.bgm.CopyTo(wav);
            wav.Position = 0;
            player = new SoundPlayer(wav);
            player.PlayLooping();
        }

        public static void Pause()
        {
            player.Stop();
        }
    }
}
