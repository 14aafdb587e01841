/*
 * Chooses a looping background track for the current skin and starts or stops it through
 * SoundPlayer. The track paths are fixed once, when the shared Instance is created. The skin is
 * read on every PlayProperMusic call, so switching skin and calling it again picks the matching
 * file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using static Sudoku.Model.Utils;

namespace Sudoku.BitmapLoader
{
    public class SoundsFactory
    {
        private string _japanSoundFile;
        private string _SFSoundFile;
        private string _englisShoundFile;


        public SoundsFactory()
        {
            // With a startup folder of <app>, the Japan entry becomes <app>\data\music\Japan
            // track.wav.
            const string musicScript = @"{0}\data\music\{1} track.wav"; 
            _japanSoundFile = string.Format(musicScript, Application.StartupPath,"Japan");
            _SFSoundFile = string.Format(musicScript, Application.StartupPath,"S-F");
            _englisShoundFile = string.Format(musicScript, Application.StartupPath,"English");
        }

        private static SoundsFactory _instance = new SoundsFactory();
        public static SoundsFactory Instance
        {
            get{ return _instance; }
        }

        public void PlayProperMusic()
        {
            string musicToPlay ="";
            switch (Settings.Skin)
            {
                case SkinEnum.Japan:
                    musicToPlay = _japanSoundFile;
                    break;
                case SkinEnum.OldEnglish:
                    musicToPlay = _englisShoundFile;
                    break;
                case SkinEnum.ScienceFiction:
                    musicToPlay = _SFSoundFile;
                    break;
            }

            // An unmatched skin keeps the empty path, and a missing file makes File.Exists return
            // false, so in both cases the method returns without playing anything.
            if(!File.Exists(musicToPlay))
                return;
            // Any exception raised while starting playback is caught here and is not passed on to
            // the caller.
            try
            {
                SoundPlayer.Play(musicToPlay, 
                    SoundPlayer.SoundPlayerFlags.SND_ASYNC | 
                    SoundPlayer.SoundPlayerFlags.SND_LOOP | 
                    SoundPlayer.SoundPlayerFlags.SND_NOWAIT);  
            }
            catch(Exception ex)
            {
                ex.ToString();
            }
        }

        public void StopPlaying()
        {
			SoundPlayer.StopPlay();
        }
    }
}
