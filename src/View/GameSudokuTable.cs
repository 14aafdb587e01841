using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;

namespace Sudoku.View
{
	/// <summary>
	/// Summary description for GameSudokuTable.
	/// </summary>
	public class GameSudokuTable : UserControl
	{
		/// 
		/// Required designer variable.
		/// 
		private System.ComponentModel.Container components = null;

		public GameSudokuTable()
		{
			//
			// Required for Windows Form Designer support
			//			
			
			InitializeComponent();				
			setActualSkin( this, null );

			// The size is taken from the background bitmap once, here. A later skin change swaps
			// the image but does not resize the control.
			this.Size = BitmapFactory.Instance.GameSudokuTableBackground.Size;

			// The handler is removed again in Dispose. Without that, the static event would keep
			// this control reachable after it is gone.
			Settings.SkinChanged +=new EventHandler(setActualSkin);

			// Double buffering cuts flicker when the background bitmap is repainted.
			this.SetStyle(ControlStyles.DoubleBuffer , true );
			this.SetStyle(ControlStyles.Opaque , false );
			
		}		

		private void setActualSkin( object sender, EventArgs e )
		{			
			this.BackgroundImage = BitmapFactory.Instance.GameSudokuTableBackground;
		}


		/// 
		/// Clean up any resources being used.
		/// 
		protected override void Dispose( bool disposing )
		{
			Settings.SkinChanged -=new EventHandler(setActualSkin);

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		///  
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// 
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion


		/// <summary>
		/// Lets another control forward its mouse moves, so they are raised as this control's
		/// MouseMove.
		/// </summary>
		public void MouseIsMoving( MouseEventArgs args )
		{
			this.OnMouseMove( args );
		}

	}
}
