/*
 * Plays a video file inside a form through MCI command strings that all share the alias MediaFile,
 * so only one clip is open at a time.
 */
using System;
using System.Runtime.InteropServices; 
using System.Text;
using System.Windows.Forms;

namespace Sudoku.Utilities
{
	/// <summary>
	/// Summary description for VideoPlayer.
	/// </summary>
	public class VideoPlayer
	{
		[DllImport("winmm.dll", SetLastError=true)]
		#region WinMM 
		private static extern int mciSendStringA(string lpstrCommand, StringBuilder lpstrReturnString, int uReturnLength, IntPtr hwndCallback );
		#endregion

		private string _fileName = "";
		private string _x;
		private string _y;
		private Form _form;

		public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				_fileName = value;
			}
		}
		public VideoPlayer(Form form, string x, string y, string fileName)
		{
			_form = form;
			_x = x;
			_y = y;
			_fileName = fileName;
		}


		public void StartPlaying()
		{
			// Stopping and closing the alias first lets open reuse it; return codes are ignored,
			// so errors when nothing is open go unnoticed.
			mciSendStringA("stop MediaFile", null, 0, IntPtr.Zero);
			mciSendStringA("close MediaFile", null, 0, IntPtr.Zero);
			// Double quotes are removed because the name is wrapped in quotes in the open command.
			string safeFileName = (_fileName ?? "").Replace("\"", "");
			mciSendStringA("open \"" + safeFileName + "\" type mpegvideo alias MediaFile parent " + _form.Handle  + " style child", null, 0, IntPtr.Zero);
			mciSendStringA("put MediaFile window at " + _x + " " + _y + " 0 0", null, 0, IntPtr.Zero);
			// With wait, the call does not return until playback ends, so the calling thread is
			// blocked.
			mciSendStringA("play MediaFile wait", null, 0, IntPtr.Zero);
		}

		public void StopPlaying()
		{
			mciSendStringA("close all", null, 0, IntPtr.Zero);
		}
	}
}
