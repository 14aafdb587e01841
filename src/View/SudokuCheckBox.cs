/*
 * Shows a skinned check box as a background image, chosen from the skin's checked or unchecked
 * bitmap, and toggles it on mouse up unless Readonly is set. The Checked setter and skin changes
 * both call setActualSkin, so the picture matches _checked after either one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;

namespace Sudoku.View
{
	public class SudokuCheckBox : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private bool _checked = false;
		private bool _readOnly = false;

		public SudokuCheckBox()
		{
			InitializeComponent();
			
			try
			{
				setActualSkin(this, null);
			}
			catch
			{}
			
			
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			
			Load += new System.EventHandler(this.SudokuCheckBox_Load);
			Settings.SkinChanged += new System.EventHandler(setActualSkin);
		}
		
		private void SudokuCheckBox_Load(object sender, EventArgs e)
		{
			BackColor = Color.Transparent;
		}
		
		
		private void setActualSkin(object sender, EventArgs e)
		{
			if(_checked)
			{
				BackgroundImage = BitmapFactory.Instance.CheckBoxChecked;
			}
			else
			{
				BackgroundImage = BitmapFactory.Instance.CheckBoxUnChecked;
			}
		}

		protected override void Dispose( bool disposing )
		{
			// Runs even when disposing is false, so the static skin event stops referencing this
			// control.
			Settings.SkinChanged -= new System.EventHandler(setActualSkin);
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
		private void InitializeComponent()
		{
			this.Name = "SudokuCheckBox";
			this.Size = new System.Drawing.Size(22, 19);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SudokuCheckBox_MouseUp);
		}
		#endregion
		
		public bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				_checked = value;
				setActualSkin(this, null);
			}
		}
		
		public bool Readonly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				// This blocks only mouse toggles; setting Checked from code still works.
				_readOnly = value;
			}
		}
		
		/// <summary>
		/// Toggling happens on mouse up, not on Click.
		/// </summary>
		private void SudokuCheckBox_MouseUp(object sender, MouseEventArgs e)
		{
			if( _readOnly == false)
			{
				this.Checked = !Checked;
			}
		}
	}
}
