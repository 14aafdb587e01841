/*
 * Skinned status strip that shows one centred line prefixed with "Turn: ". Its background is
 * rebuilt from the scaled message bitmap whenever the skin changes.
 */
namespace Sudoku.View
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Sudoku.BitmapLoader;
	using Sudoku.Model;

	public class MessagesControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label _uiMessageLabel;
		private System.ComponentModel.Container components = null;

		public MessagesControl()
		{
			this.InitializeComponent();
			this.setActualSkin (this, EventArgs.Empty);
			Settings.SkinChanged += new EventHandler(this.setActualSkin);
			// Double buffering and a non-opaque style let the skinned background paint without
			// flicker behind the transparent label.
			this.SetStyle (ControlStyles.DoubleBuffer, true);
			this.SetStyle (ControlStyles.Opaque, false);
			this._uiMessageLabel.Text = "";
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this._uiMessageLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _uiMessageLabel
			// 
			this._uiMessageLabel.AutoSize = true;
			this._uiMessageLabel.BackColor = System.Drawing.Color.Transparent;
			this._uiMessageLabel.Location = new System.Drawing.Point(144, 24);
			this._uiMessageLabel.Name = "_uiMessageLabel";
			this._uiMessageLabel.Size = new System.Drawing.Size(35, 16);
			this._uiMessageLabel.TabIndex = 0;
			this._uiMessageLabel.Text = "label1";
			this._uiMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MessagesControl
			// 
			this.Controls.Add(this._uiMessageLabel);
			this.Name = "MessagesControl";
			this.Size = new System.Drawing.Size(341, 56);
			this.ResumeLayout(false);
		}
		#endregion

		private void setActualSkin (object sender, EventArgs e)
		{
			Image oldImage = this.BackgroundImage;
			this.BackgroundImage = new Bitmap (BitmapFactory.Instance.Message, this.Size);
			if (oldImage != null)
				oldImage.Dispose();
			FontFactory.Instance.SetFontOnControl (this);
		}

		public void SetMessage (string message)
		{
			// Calls that arrive while the control is being disposed are ignored.
			if (this.Disposing)
				return;

			this._uiMessageLabel.Text = "Turn: " + message;
			// The label auto-sizes to its text, so it is centred after the text is set. For
			// example, a 35x16 label in the 341x56 control gets Top 20 and Left 153.
			this._uiMessageLabel.Top = (this.Height - this._uiMessageLabel.Height) / 2;
			this._uiMessageLabel.Left = (this.Width - this._uiMessageLabel.Width) / 2;
		}

	}
}
