using System;
using System.Runtime.InteropServices; 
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
		private static extern long mciSendStringA(string lpstrCommand, string lpstrReturnString, long uReturnLength,long hwndCallback );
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
			mciSendStringA("stop MediaFile", "", 128, 0);
			mciSendStringA("close MediaFile", "", 128, 0);
			string safeFileName = (_fileName ?? "").Replace("\"", "");
			mciSendStringA("open \"" + safeFileName + "\" type mpegvideo alias MediaFile parent " + _form.Handle  + " style child", null, 0, 0);
			mciSendStringA("put MediaFile window at " + _x + " " + _y + " 0 0", "", 128, 0);
			mciSendStringA("play MediaFile wait", "", 128, 0);
		}

		public void StopPlaying()
		{
			mciSendStringA("close all", "", 128, 0);
		}
	}
}
