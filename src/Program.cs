/*
 * Starts the app by running a new MainForm in the Windows Forms message loop.
 */
using System;
using System.Windows.Forms;
using Sudoku.View;

namespace Sudoku
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
