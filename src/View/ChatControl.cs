/*
 * Shows a multiplayer chat panel: a read-only, multiline log above a one-line entry box, both
 * styled from the current skin. Pressing Enter in the entry box sends the typed text, prefixed
 * with the local client's name, to all players through Utils.Client, then clears the box. Incoming
 * text reaches the log through AddTextToChat, which may be called from any thread and moves itself
 * onto the UI thread. Settings.SkinChanged reapplies the background, fonts and colors through
 * setActualSkin.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Sudoku.Model.Multiplayer;
using Sudoku.BitmapLoader;
using Sudoku.Model;

namespace Sudoku.View
{
	/// <summary>
	/// Summary description for ChatControl.
	/// </summary>
	public class ChatControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.TextBox _uiEnterTextTextBox;
        private System.Windows.Forms.TextBox _uiChatTextBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ChatControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // The skin is applied before sizing, so the control takes the size of the skin's chat
            // bitmap instead of the designer's 993x74.
            setActualSkin(this, EventArgs.Empty);
            this.Size = BitmapFactory.Instance.Chat.Size;

            Settings.SkinChanged += new EventHandler(setActualSkin);

            // Double buffering lets the background bitmap repaint without flicker.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.Opaque, false);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._uiEnterTextTextBox = new System.Windows.Forms.TextBox();
            this._uiChatTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _uiEnterTextTextBox
            // 
            this._uiEnterTextTextBox.BackColor = System.Drawing.Color.Gray;
            this._uiEnterTextTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._uiEnterTextTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
            this._uiEnterTextTextBox.Location = new System.Drawing.Point(24, 54);
            this._uiEnterTextTextBox.Name = "_uiEnterTextTextBox";
            this._uiEnterTextTextBox.Size = new System.Drawing.Size(967, 16);
            this._uiEnterTextTextBox.TabIndex = 0;
            this._uiEnterTextTextBox.Text = "";
            this._uiEnterTextTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this._uiEnterTextTextBox_KeyUp);
            // 
            // _uiChatTextBox
            // 
            this._uiChatTextBox.BackColor = System.Drawing.Color.Gray;
            this._uiChatTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._uiChatTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
            this._uiChatTextBox.Location = new System.Drawing.Point(24, 2);
            this._uiChatTextBox.Multiline = true;
            this._uiChatTextBox.Name = "_uiChatTextBox";
            this._uiChatTextBox.ReadOnly = true;
            this._uiChatTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._uiChatTextBox.Size = new System.Drawing.Size(967, 49);
            this._uiChatTextBox.TabIndex = 0;
            this._uiChatTextBox.Text = "";
            // 
            // ChatControl
            // 
            this.Controls.Add(this._uiEnterTextTextBox);
            this.Controls.Add(this._uiChatTextBox);
            this.Name = "ChatControl";
            this.Size = new System.Drawing.Size(993, 74);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// After SetFontOnControl, each text box gets a font one unit smaller than the one it has
        /// at that point, in the same family, style and unit; for example, 10 pixels becomes 9.
        /// </summary>
        private void setActualSkin(object sender, EventArgs e)
        {
            BackgroundImage = BitmapFactory.Instance.Chat;

            FontFactory.Instance.SetFontOnControl(this);
            _uiEnterTextTextBox.Font = new Font(_uiEnterTextTextBox.Font.FontFamily, _uiEnterTextTextBox.Font.Size - 1, _uiEnterTextTextBox.Font.Style, _uiEnterTextTextBox.Font.Unit);
            _uiChatTextBox.Font = new Font(_uiChatTextBox.Font.FontFamily, _uiChatTextBox.Font.Size - 1, _uiChatTextBox.Font.Style, _uiChatTextBox.Font.Unit);
            _uiEnterTextTextBox.ForeColor = FontFactory.Instance.ChatColor;
            _uiChatTextBox.ForeColor = FontFactory.Instance.ChatColor;
            _uiEnterTextTextBox.BackColor = FontFactory.Instance.ChatBackColor;
            _uiChatTextBox.BackColor = FontFactory.Instance.ChatBackColor;
        }        
        private void _uiEnterTextTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier bits, so only a bare Enter matches; Shift+Enter or
            // Ctrl+Enter does not send. Empty text is still sent.
            if (e.KeyData == Keys.Enter)
            {
                Utils.Client.SendToAll(Actions.ChatMessage, Utils.Client.Name + ": " + _uiEnterTextTextBox.Text);
                _uiEnterTextTextBox.Text = "";
            }
        }

        private delegate void StringHandler(string txt);
        /// <summary>
        /// Messages are joined with CRLF and no leading newline is added before the first. Calls
        /// from other threads are posted with BeginInvoke and return at once, so the text is shown
        /// later, in posting order.
        /// </summary>
        public void AddTextToChat(string txt)
        {
            if (!this.InvokeRequired)
            {
                if (_uiChatTextBox.Text.Length == 0)
                    _uiChatTextBox.Text = txt;
                else
                    _uiChatTextBox.Text += "\r\n" + txt;
                // A zero-length selection at the end of the text puts the caret after the last
                // character, and ScrollToCaret then brings the newest line into view.
                _uiChatTextBox.SelectionLength = 0;
                _uiChatTextBox.SelectionStart = _uiChatTextBox.Text.Length;

                _uiChatTextBox.ScrollToCaret();
            }
            else
            {
                StringHandler del = new StringHandler(AddTextToChat);
                BeginInvoke(del, new object[] { txt });
            }
        }
    }
}
