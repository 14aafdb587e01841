/*
 * Modal yes/no message box drawn on the skin's message bitmap. ShowFadeDialog builds a form and
 * sets its text, optionally reducing it to a single OK button. It then shows the form modally over
 * Utils.MainForm and returns the DialogResult set by the clicked button, disposing the form
 * afterwards.
 */
namespace Sudoku.View
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using Sudoku.BitmapLoader;
	using Sudoku.Model;

	public class MessageForm : BaseForm
	{
		string _messageText;
		System.Windows.Forms.Label _uiMessageLabel;
		SudokuButton _uiNoButton;
		SudokuButton _uiYesButton;
		private System.ComponentModel.Container components = null;

		public MessageForm()
		{
			this.InitializeComponent();
			this.setActualSkin (this, null);
			_uiYesButton.Text = TxtFactory.Inst.Yes;
			_uiNoButton.Text = TxtFactory.Inst.No;
			Settings.SkinChanged += new EventHandler(this.setActualSkin);
			_uiYesButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiNoButton.KeyUp += new KeyEventHandler(_KeyUp);
		}

		/// <summary>
		/// Draws a copy of the message bitmap scaled to the form's size and disposes the previous
		/// copy, since this form created and owns it.
		/// </summary>
		private void setActualSkin (object sender, EventArgs e)
		{
            Image oldImage = this.BackgroundImage;
            this.BackgroundImage = new Bitmap (BitmapFactory.Instance.Message, this.Size);
            if (oldImage != null)
                oldImage.Dispose();
			FontFactory.Instance.SetFontOnControl (this);
		}

		protected override void Dispose( bool disposing )
		{
			Settings.SkinChanged -= new EventHandler(this.setActualSkin);
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Releases the scaled bitmap that setActualSkin created for this form.
				if (BackgroundImage != null)
					BackgroundImage.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this._uiMessageLabel = new System.Windows.Forms.Label();
			this._uiNoButton = new Sudoku.View.SudokuButton();
			this._uiYesButton = new Sudoku.View.SudokuButton();
			this.SuspendLayout();
			// 
			// _uiMessageLabel
			// 
			this._uiMessageLabel.BackColor = System.Drawing.Color.Transparent;
			this._uiMessageLabel.Location = new System.Drawing.Point(8, 8);
			this._uiMessageLabel.Name = "_uiMessageLabel";
			this._uiMessageLabel.Size = new System.Drawing.Size(344, 55);
			this._uiMessageLabel.TabIndex = 0;
			this._uiMessageLabel.Text = "label1";
			this._uiMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _uiNoButton
			// 
			this._uiNoButton.BackColor = System.Drawing.Color.Transparent;
			this._uiNoButton.Location = new System.Drawing.Point(188, 69);
			this._uiNoButton.Name = "_uiNoButton";
			this._uiNoButton.Size = new System.Drawing.Size(80, 24);
			this._uiNoButton.TabIndex = 1;
			this._uiNoButton.Click += new System.EventHandler(this._uiNoButton_Click);
			// 
			// _uiYesButton
			// 
			this._uiYesButton.BackColor = System.Drawing.Color.Transparent;
			this._uiYesButton.Location = new System.Drawing.Point(92, 69);
			this._uiYesButton.Name = "_uiYesButton";
			this._uiYesButton.Size = new System.Drawing.Size(80, 24);
			this._uiYesButton.TabIndex = 1;
			this._uiYesButton.Click += new System.EventHandler(this._uiYesButton_Click);
			// 
			// MessageForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(361, 110);
			this.Controls.Add(this._uiNoButton);
			this.Controls.Add(this._uiMessageLabel);
			this.Controls.Add(this._uiYesButton);
			this.Name = "MessageForm";
			this.Opacity = 0.8750000000000002;
			this.Text = "MessageForm";
			this.ResumeLayout(false);
		}
		#endregion

		public string MessageText
		{
			set
			{
				// The text is kept in a field and shown in the label at once.
				_messageText = value;
				_uiMessageLabel.Text = value;
			}
			get
			{
				return _messageText;
			}
		}

		public static DialogResult ShowFadeDialog (string messageText)
		{
			return MessageForm.ShowFadeDialog (messageText , false);
		}

		public static DialogResult ShowFadeDialog (string messageText, bool showOnlyOk)
		{
			MessageForm dialog = new MessageForm();
			dialog.MessageText = messageText;
			
			if (showOnlyOk) 
			{
				// The No button is reused as OK, so pressing it returns DialogResult.No. It is
				// centred horizontally: with a width of 361 the left edge is (361 - 80) / 2 = 140.
				dialog._uiNoButton.Text = TxtFactory.Inst.Ok;
				dialog._uiNoButton.Left = (dialog.Width - dialog._uiNoButton.Width) / 2;
				dialog._uiYesButton.Visible = false;
			}
            
			DialogResult result = dialog.ShowDialog (Utils.MainForm);
			dialog.Dispose();
			return result;
		}

		private void _uiYesButton_Click(object sender, System.EventArgs e)
		{
			if (!this.IsShowing)
				return;

			this.CloseSlow();
			// This value becomes the result that ShowFadeDialog returns to its caller.
			this.DialogResult = DialogResult.Yes;
		}

		private void _uiNoButton_Click(object sender, System.EventArgs e)
		{
			if (!this.IsShowing)
				return;

			this.CloseSlow();
			this.DialogResult = DialogResult.No;
		}

		

	}
}
