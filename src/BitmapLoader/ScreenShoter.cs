/*
 * Copies what a control currently shows in its client area into a new Bitmap by blitting from the
 * control's device context into one taken from the bitmap. The caller owns the returned image and
 * must dispose it.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace Sudoku.BitmapLoader
{
	/// <summary>
	/// Summary description for ScreenShoter.
	/// </summary>
	public class ScreenShoter
	{
		[DllImport("gdi32.dll")] 
		private static extern bool BitBlt( IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop );

		public static Image GetScreenShot(Control imageSource)
		{
			//przechwytuje obraz z okienka, SourceImage to okno robocze, na którym nastêpuje przechwytywanie obrazu
			Graphics screenGraf = imageSource.CreateGraphics();
			Bitmap screenShotBitmap = new Bitmap(imageSource.ClientRectangle.Width, imageSource.ClientRectangle.Height, screenGraf);
			Graphics screenShotGraf = Graphics.FromImage(screenShotBitmap);
			IntPtr hdc1 = screenGraf.GetHdc();
			IntPtr hdc2 = screenShotGraf.GetHdc();
			BitBlt(hdc2, 0, 0, imageSource.ClientRectangle.Width, imageSource.ClientRectangle.Height, hdc1, 0, 0, 0x00CC0020 );
			// Each HDC is released before its Graphics is disposed, because a Graphics cannot be
			// used while its HDC is held.
			screenGraf.ReleaseHdc(hdc1);
			screenShotGraf.ReleaseHdc(hdc2);
			screenGraf.Dispose();
			screenShotGraf.Dispose();
			return screenShotBitmap;
		}

	}
}
