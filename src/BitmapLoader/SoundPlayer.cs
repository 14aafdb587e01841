/*
 * Wraps winmm for sound. Play passes a file name and flags straight to PlaySound, StopPlay purges
 * playback, and Volume maps the wave-out volume onto a 0–100 scale.
 */
using System;
using System.Runtime.InteropServices;

namespace Sudoku.BitmapLoader
{
	public class SoundPlayer
	{
		[FlagsAttribute]
		public enum SoundPlayerFlags:int 
		{	SND_SYNC =0,
			 SND_ASYNC = 0x0001,
			 SND_NODEFAULT = 0x0002,
			 SND_MEMORY = 0x0004,
			 SND_LOOP =     0x0008,
			 SND_NOSTOP =   0x0010,
			 SND_NOWAIT =0x00002000, /* don't wait if the driver is busy */
			 SND_ALIAS =    0x00010000, /* name is a registry alias */
			 SND_ALIAS_ID = 0x00110000, /* alias is a predefined id */
			 SND_FILENAME = 0x00020000, /* name is file name */
			 SND_RESOURCE = 0x00040004, /* name is resource name or atom */ 
			 SND_PURGE = 0x0040, 
			 SND_APPLICATION = 0x0080
		}
		[DllImport("winmm.dll",SetLastError=true)]
		private static extern bool PlaySound( string fname, int Mod, SoundPlayerFlags flag  );
		[DllImport("winmm.dll",SetLastError=true)] 
		private static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);
		
		[DllImport("winmm.dll",SetLastError=true)] 
		private static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

		public static void Play( string fname, SoundPlayerFlags soundPlayerFlags ) 
		{ 
			PlaySound( fname, 0, soundPlayerFlags ); 
		}

		public static void StopPlay()
		{
			// A null sound name with SND_PURGE stops sound that PlaySound started.
			PlaySound( null, 0, SoundPlayerFlags.SND_PURGE );
		}

		public static int Volume 
		{
			get
			{
				uint New = 0;
				uint Volume = 0;
				waveOutGetVolume(IntPtr.Zero, out Volume);
				// Only the low word, the left channel, is read. By integer division 65535 / 655
				// gives 100 and 32750 / 655 gives 50.
				ushort Left = (ushort)(Volume & 0x0000ffff);
				New = (uint)(Left/655);
				return (int)New;
			}
			set
			{ 
				int val = 655*value;
				// The same 16-bit value is written into both words so both channels match; for
				// example, 50 becomes 32750 in each half.
				uint val2 = (uint)((val & 0x0000ffff) | (val << 16));
				waveOutSetVolume(IntPtr.Zero, val2);
			}
		}
	}
}
