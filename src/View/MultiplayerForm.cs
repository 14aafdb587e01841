/*
 * Shows a menu-skinned form where two radio buttons choose client or server multiplayer, with a
 * settings panel for that mode hosted below them. The constructor applies the current skin,
 * subscribes to skin changes and sets the server button checked, which raises the selection
 * handler so a server panel is present once construction finishes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Sudoku.Model;
using Sudoku.BitmapLoader;


namespace Sudoku.View
{
	public class MultiplayerForm : BaseForm
	{
		private Container components = null;
		
		private RadioButton _uiClientRadioButton;
		private RadioButton _uiServerRadioButton;
		
		private SudokuButton _uiCloseButton;
		
		private bool _closeAll = false;

		public MultiplayerForm()
		{
			InitializeComponent();
			setActualSkin(this, null);
			Sudoku.Model.Settings.SkinChanged += new EventHandler(setActualSkin);
			
			
			_uiClientRadioButton.Text = TxtFactory.Inst.ClientRadioButton;
			_uiServerRadioButton.Text = TxtFactory.Inst.ServerRadioButton;
			_uiCloseButton.Text = TxtFactory.Inst.CloseButtonName;
			
			_uiClientRadioButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiServerRadioButton.KeyUp += new KeyEventHandler(_KeyUp);
			
			_uiServerRadioButton.Checked = true;			
		}
		
		public bool CloseAll
		{
			get { return _closeAll; }
			set { _closeAll = value; }
		}
		
		protected override void Dispose(bool disposing)
		{
			// A new delegate still unsubscribes because delegates to the same method on the same
			// instance compare equal; leaving it attached would keep this form referenced by the
			// static event.
			Sudoku.Model.Settings.SkinChanged -= new EventHandler(setActualSkin);
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._uiClientRadioButton = new System.Windows.Forms.RadioButton();
            this._uiServerRadioButton = new System.Windows.Forms.RadioButton();
            this._uiCloseButton = new SudokuButton();
            this.SuspendLayout();
            // _uiClientRadioButton
            this._uiClientRadioButton.BackColor = System.Drawing.Color.Transparent;
            this._uiClientRadioButton.Location = new System.Drawing.Point(24, 8);
            this._uiClientRadioButton.Name = "_uiClientRadioButton";
            this._uiClientRadioButton.TabIndex = 0;
            this._uiClientRadioButton.Text = "Client";
            this._uiClientRadioButton.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // _uiServerRadioButton
            this._uiServerRadioButton.BackColor = System.Drawing.Color.Transparent;
            this._uiServerRadioButton.Location = new System.Drawing.Point(152, 8);
            this._uiServerRadioButton.Name = "_uiServerRadioButton";
            this._uiServerRadioButton.TabIndex = 0;
            this._uiServerRadioButton.Text = "Server";
            this._uiServerRadioButton.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // _uiCloseButton
            this._uiCloseButton.BackColor = System.Drawing.Color.Transparent;
            this._uiCloseButton.IsEnabled = true;
            this._uiCloseButton.Location = new System.Drawing.Point(200, 464);
            this._uiCloseButton.Name = "_uiCloseButton";
            this._uiCloseButton.Size = new System.Drawing.Size(88, 25);
            this._uiCloseButton.TabIndex = 1;
            this._uiCloseButton.Click += new System.EventHandler(this._uiCloseButton_Click);
            // MultiplayerForm
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(300, 500);
            this.Controls.Add(this._uiCloseButton);
            this.Controls.Add(this._uiClientRadioButton);
            this.Controls.Add(this._uiServerRadioButton);
            this.Name = "MultiplayerForm";
            this.Opacity = 0.8750000000000002D;
            this.ResumeLayout(false);

		}
		#endregion
		
		private void setActualSkin(object sender, EventArgs e)
		{
			this.BackgroundImage = BitmapFactory.Instance.MenuBackground;
			FontFactory.Instance.SetFontOnControl(this);
			// The form is resized to the background bitmap on every skin change.
			this.Size = BitmapFactory.Instance.MenuBackground.Size;
			// Only the Japan skin forces black radio text; other skins leave the colour unchanged.
			if (Sudoku.Model.Utils.Settings.Skin == SkinEnum.Japan)
			{
				_uiClientRadioButton.ForeColor = Color.Black;
				_uiServerRadioButton.ForeColor = Color.Black;
			}
		}
		
		private void _CheckedChanged(object sender, EventArgs e)
		{
			// Nothing in this form makes the close button visible again after a selection.
			_uiCloseButton.Visible = false;
			
			foreach (Control c in this.Controls)
			{
				if (c is ServerSettingsForm || c is ClientSettingsForm)
				{
					this.Controls.Remove(c);
					c.Dispose();
					// Stopping after the first removal avoids further enumeration of Controls
					// after it has been modified.
					break;
				}
			}
			
			Control cl;
			// The raising button is identified by its Name.
			if (((RadioButton)sender).Name == _uiClientRadioButton.Name)
			{
				cl = new ClientSettingsForm();
			}
			else
			{
				cl = new ServerSettingsForm();
			}
			cl.Location = new Point(0, 30);
			this.Controls.Add(cl);
		}
		
		private void _uiCloseButton_Click(object sender, EventArgs e)
		{
			this.CloseSlow();
		}
	}
}
