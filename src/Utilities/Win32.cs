/*
 * Holds Win32 constants and a SendMessage import for working with native windows directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Sudoku.Utilities
{
	public class Win32
	{
		/// <summary>
		/// Relation codes as passed to GetWindow to step through window order, owner and child.
		/// </summary>
		public const int GW_HWNDFIRST = 0;
		public const int GW_HWNDLAST = 1;
		public const int GW_HWNDNEXT = 2;
		public const int GW_HWNDPREV = 3;
		public const int GW_OWNER = 4;
		public const int GW_CHILD = 5;

		public const int WM_NCCALCSIZE   = 0x0083;
		public const int WM_HSCROLL      = 0x0114;
		public const int WM_VSCROLL      = 0x0115;
		public const int WM_WINDOWPOSCHANGING = 0x0046; 
		public const int WM_PAINT        = 0x000F; 
		public const int WM_CREATE = 0x0001; 
		public const int WM_NCCREATE = 0x0081;
		public const int WM_NCPAINT      = 0x0085;
		public const int WM_PRINT = 0x0317;
		public const int WM_DESTROY      = 0x0002;
		public const int WM_SHOWWINDOW   = 0x0018;
		public const int WM_SHARED_MENU  = 0x01E2;
		/// <summary>
		/// Hook codes: WH_CALLWNDPROC selects a hook that sees messages sent to a window procedure,
		/// and HC_ACTION is the code such hooks act on.
		/// </summary>
		public const int HC_ACTION       = 0;
		public const int WH_CALLWNDPROC  = 4;
		public const int GWL_WNDPROC     = (-4);
		/// <summary>
		/// Flags that combine with bitwise OR into the lParam of WM_PRINT to choose which parts get
		/// drawn.
		/// </summary>
		public const int PRF_NONCLIENT = 0x00000002;
		public const int PRF_CLIENT = 0x00000004;
		public const int PRF_ERASEBKGND =     0x00000008;

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, // handle to destination window
			int wMsg, // message
			IntPtr wParam, // first message parameter
			IntPtr lParam // second message parameter
			);

	}
}
