/*
 * Fakes a transparent background for a text box. It lets the box paint normally, then prints it
 * into a bitmap, turns white pixels transparent and shows the result in a PictureBox docked over
 * the client area. Scroll messages invalidate the control so the overlay is redrawn with the new
 * content.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Sudoku.Utilities;

namespace Sudoku.View
{
	public class TransparentTextBox : TextBox
	{
		PictureBox pictureBox = new PictureBox();

		public TransparentTextBox()
		{
			pictureBox.Dock = DockStyle.Fill; 
			Controls.Add (pictureBox);
		}

		protected override void WndProc (ref Message m)
		{
			// The base paint runs first so that the capture includes the current text.
			base.WndProc (ref m);

			switch (m.Msg)
			{
				case Win32.WM_PAINT:
					Bitmap bitmap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
					Bitmap bitmapFinal =  new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
					Rectangle rectangle = new Rectangle(0,0, ClientRectangle.Width, ClientRectangle.Height);
					
					CaptureWindow(this, ref bitmap);

					SetStyle(ControlStyles.SupportsTransparentBackColor, true);
					BackColor = Color.Transparent;

					ImageAttributes imageAttributes = new ImageAttributes();
					ColorMap[] colorMap = new ColorMap[1];
					colorMap[0] = new ColorMap();
					// Only pixels exactly equal to white are remapped.
					colorMap[0].OldColor = Color.White;
					colorMap[0].NewColor = Color.Transparent;
					imageAttributes.SetRemapTable(colorMap);

					Graphics gDestination = Graphics.FromImage(bitmapFinal);
					gDestination.DrawImage(bitmap, rectangle, 0, 0, ClientRectangle.Width, ClientRectangle.Height, GraphicsUnit.Pixel, imageAttributes);
					gDestination.Dispose();
					imageAttributes.Dispose();
					bitmap.Dispose();
					
					// The previous image is freed only after the picture box holds the new clone.
					Image oldImage = pictureBox.Image;
					pictureBox.Image = (Image)bitmapFinal.Clone();
					bitmapFinal.Dispose();
					if (oldImage != null)
						oldImage.Dispose();
					break;

				case Win32.WM_HSCROLL :
				case Win32.WM_VSCROLL :
					Invalidate();
					break;
			}
		}

		private static void CaptureWindow(Control control, ref Bitmap bitmap)
		{
			Graphics g = Graphics.FromImage (bitmap);
			IntPtr hdc = g.GetHdc();
			// WM_PRINT with these flags asks the window to draw its non-client area, client area
			// and erased background into the bitmap's device context.
			IntPtr flags = new IntPtr(Win32.PRF_NONCLIENT | Win32.PRF_CLIENT | Win32.PRF_ERASEBKGND);
			Win32.SendMessage(control.Handle, Win32.WM_PRINT, hdc, flags );
			g.ReleaseHdc(hdc);
			g.Dispose ();
		}
    }
}
