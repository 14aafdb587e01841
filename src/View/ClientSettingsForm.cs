/*
 * Lets the player pick a server, either typed in a text box or chosen from a list, and connect to
 * it as a multiplayer client. Accept creates a new Client in Utils.Client, hooks its subscription
 * and game-start events, then subscribes. A refusal is reported in the read-only console box and
 * re-enables the button. Client events may arrive on other threads, so their handlers re-post
 * themselves to the UI thread before touching controls. On game start, the parent MultiplayerForm
 * closes and the main form starts a new game with the engine that was received; the control
 * expects its Parent to be a MultiplayerForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using Sudoku.Model;
using Sudoku.BitmapLoader;
using Sudoku.Model.Multiplayer;

namespace Sudoku.View
{
	/// <summary>
	/// Panel for connecting to a multiplayer server.
	/// </summary>
	public class ClientSettingsForm : System.Windows.Forms.UserControl
	{
		private Sudoku.View.SudokuButton _uiCancelSudokuButton;
        private Sudoku.View.SudokuButton _uiAcceptSudokuButton;
        private System.Windows.Forms.RadioButton _uiAutoSerwerRadioButton;
        private System.Windows.Forms.RadioButton _uiServerNameRadioButton;
		private System.Windows.Forms.TextBox _uiServerNameTextBox;
        private System.Windows.Forms.ComboBox _uiServersComboBox;
        private System.Windows.Forms.Label _uiConsoleLabel;
        private System.Windows.Forms.TextBox _uiConsoleTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ClientSettingsForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // WinForms accepts Color.Transparent as BackColor only after
            // SupportsTransparentBackColor is set, so the order of these two lines matters.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            _uiAcceptSudokuButton.Text = TxtFactory.Inst.ConnectButtonName;
            _uiCancelSudokuButton.Text = TxtFactory.Inst.CancelButtonName;


            Settings.SkinChanged+=new EventHandler(setActualSkin);
            setActualSkin(this,null);
		}

        /// <summary>
        /// The Japan skin forces black text on the two radio buttons and the console label; other
        /// skins keep the colors set by SetFontOnControl.
        /// </summary>
        private void setActualSkin(object sender,EventArgs e)
        {
            FontFactory.Instance.SetFontOnControl(this);
            if (Utils.Settings.Skin == SkinEnum.Japan)
            {
                _uiAutoSerwerRadioButton.ForeColor = Color.Black;
                _uiServerNameRadioButton.ForeColor = Color.Black;
                _uiConsoleLabel.ForeColor = Color.Black;
            }
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // A new delegate for the same method and target equals the one added, so this detaches
            // the handler. Without it, the static event would still reach this control after it is
            // disposed.
            Settings.SkinChanged -= new EventHandler(setActualSkin);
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
            this._uiCancelSudokuButton = new Sudoku.View.SudokuButton();
            this._uiAcceptSudokuButton = new Sudoku.View.SudokuButton();
            this._uiAutoSerwerRadioButton = new System.Windows.Forms.RadioButton();
            this._uiServerNameRadioButton = new System.Windows.Forms.RadioButton();
            this._uiServerNameTextBox = new System.Windows.Forms.TextBox();
            this._uiServersComboBox = new System.Windows.Forms.ComboBox();
            this._uiConsoleTextBox = new System.Windows.Forms.TextBox();
            this._uiConsoleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _uiCancelSudokuButton
            // 
            this._uiCancelSudokuButton.BackColor = System.Drawing.Color.Transparent;
            this._uiCancelSudokuButton.IsEnabled = true;
            this._uiCancelSudokuButton.Location = new System.Drawing.Point(174, 432);
            this._uiCancelSudokuButton.Name = "_uiCancelSudokuButton";
            this._uiCancelSudokuButton.Size = new System.Drawing.Size(104, 24);
            this._uiCancelSudokuButton.TabIndex = 19;
            this._uiCancelSudokuButton.Click += new System.EventHandler(this._uiCancelSudokuButton_Click);
            // 
            // _uiAcceptSudokuButton
            // 
            this._uiAcceptSudokuButton.BackColor = System.Drawing.Color.Transparent;
            this._uiAcceptSudokuButton.IsEnabled = true;
            this._uiAcceptSudokuButton.Location = new System.Drawing.Point(22, 432);
            this._uiAcceptSudokuButton.Name = "_uiAcceptSudokuButton";
            this._uiAcceptSudokuButton.Size = new System.Drawing.Size(104, 24);
            this._uiAcceptSudokuButton.TabIndex = 18;
            this._uiAcceptSudokuButton.Click += new System.EventHandler(this._uiAcceptSudokuButton_Click);
            // 
            // _uiAutoSerwerRadioButton
            // 
            this._uiAutoSerwerRadioButton.BackColor = System.Drawing.Color.Transparent;
            this._uiAutoSerwerRadioButton.Location = new System.Drawing.Point(8, 48);
            this._uiAutoSerwerRadioButton.Name = "_uiAutoSerwerRadioButton";
            this._uiAutoSerwerRadioButton.Size = new System.Drawing.Size(160, 24);
            this._uiAutoSerwerRadioButton.TabIndex = 20;
            this._uiAutoSerwerRadioButton.Text = "Find Any Servers:";
            this._uiAutoSerwerRadioButton.CheckedChanged += new System.EventHandler(this._uiAutoSerwerRadioButton_CheckedChanged);
            // 
            // _uiServerNameRadioButton
            // 
            this._uiServerNameRadioButton.BackColor = System.Drawing.Color.Transparent;
            this._uiServerNameRadioButton.Checked = true;
            this._uiServerNameRadioButton.Location = new System.Drawing.Point(8, 16);
            this._uiServerNameRadioButton.Name = "_uiServerNameRadioButton";
            this._uiServerNameRadioButton.Size = new System.Drawing.Size(160, 24);
            this._uiServerNameRadioButton.TabIndex = 20;
            this._uiServerNameRadioButton.TabStop = true;
            this._uiServerNameRadioButton.Text = "Server Adress/IP:";
            this._uiServerNameRadioButton.CheckedChanged += new System.EventHandler(this._uiServerNameRadioButton_CheckedChanged);
            // 
            // _uiServerNameTextBox
            // 
            this._uiServerNameTextBox.BackColor = System.Drawing.Color.Gray;
            this._uiServerNameTextBox.Location = new System.Drawing.Point(168, 16);
            this._uiServerNameTextBox.Name = "_uiServerNameTextBox";
            this._uiServerNameTextBox.Size = new System.Drawing.Size(120, 20);
            this._uiServerNameTextBox.TabIndex = 21;
            this._uiServerNameTextBox.Text = "";
            // 
            // _uiServersComboBox
            // 
            this._uiServersComboBox.BackColor = System.Drawing.Color.Gray;
            this._uiServersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._uiServersComboBox.Location = new System.Drawing.Point(168, 48);
            this._uiServersComboBox.Name = "_uiServersComboBox";
            this._uiServersComboBox.Size = new System.Drawing.Size(120, 21);
            this._uiServersComboBox.TabIndex = 0;
            // 
            // _uiConsoleTextBox
            // 
            this._uiConsoleTextBox.BackColor = System.Drawing.Color.Gray;
            this._uiConsoleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._uiConsoleTextBox.Location = new System.Drawing.Point(16, 104);
            this._uiConsoleTextBox.Multiline = true;
            this._uiConsoleTextBox.Name = "_uiConsoleTextBox";
            this._uiConsoleTextBox.ReadOnly = true;
            this._uiConsoleTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._uiConsoleTextBox.Size = new System.Drawing.Size(272, 304);
            this._uiConsoleTextBox.TabIndex = 22;
            this._uiConsoleTextBox.Text = "";
            // 
            // _uiConsoleLabel
            // 
            this._uiConsoleLabel.BackColor = System.Drawing.Color.Transparent;
            this._uiConsoleLabel.Location = new System.Drawing.Point(16, 80);
            this._uiConsoleLabel.Name = "_uiConsoleLabel";
            this._uiConsoleLabel.TabIndex = 1;
            this._uiConsoleLabel.Text = "Klient";
            // 
            // ClientSettingsForm
            // 
            this.Controls.Add(this._uiConsoleTextBox);
            this.Controls.Add(this._uiServersComboBox);
            this.Controls.Add(this._uiServerNameTextBox);
            this.Controls.Add(this._uiAutoSerwerRadioButton);
            this.Controls.Add(this._uiCancelSudokuButton);
            this.Controls.Add(this._uiAcceptSudokuButton);
            this.Controls.Add(this._uiServerNameRadioButton);
            this.Controls.Add(this._uiConsoleLabel);
            this.Name = "ClientSettingsForm";
            this.Size = new System.Drawing.Size(300, 472);
            this.ResumeLayout(false);

        }
        #endregion

        private void _uiAcceptSudokuButton_Click(object sender, EventArgs e)
        {
            // The button stays disabled while connecting, so a second Client cannot be made; it is
            // re-enabled only when the subscription is refused.
            _uiAcceptSudokuButton.Enabled = false;

            // The checked radio button chooses the source; an empty name falls back to
            // "localhost".
            string serverName = _uiAutoSerwerRadioButton.Checked ? _uiServersComboBox.Text : _uiServerNameTextBox.Text;
            if (serverName.Length == 0)
                serverName = "localhost";
            
            Utils.Client=new Client(serverName,false,Utils.Settings.PlayerName);            

            // Handlers are attached before Subscribe, so any events raised during subscription
            // reach them.
            Utils.Client.NewClientSubscribed+=new ClientHandler(_clientEngine_NewClientSubscribed);
            Utils.Client.CloseAllForStarting+=new ObjectEventHandler(_clientEngine_CloseAllForStarting);     
 
            Utils.Client.Subscribe();

            if (Utils.Client.IsWrongSubscribed)
            {
                WriteToConsole("Serwer odmawia połączenia.");
                _uiAcceptSudokuButton.Enabled = true;
            }
        }

        private void _uiCancelSudokuButton_Click(object sender, EventArgs e)
        {
            // Utils.Client is null if Accept was never clicked.
            if (Utils.Client != null)
                Utils.Client.Disconnect();
            ((MultiplayerForm)Parent).CloseSlow();
        }
        private void _uiServerNameRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _uiServersComboBox.Enabled = false;
            _uiServerNameTextBox.ReadOnly = false;
        }
        /// <summary>
        /// CheckedChanged also fires on uncheck, so the early return keeps the panel from switching
        /// modes when this button is cleared.
        /// </summary>
        private void _uiAutoSerwerRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (!_uiAutoSerwerRadioButton.Checked)
                return;
            _uiServersComboBox.Enabled = true;
            _uiServerNameTextBox.ReadOnly = true;
            Cursor.Current=Cursors.WaitCursor;
            WriteToConsole("Szukanie dostępnych serwerów...");

            WriteToConsole("Wypełniono listę dostępnych serwerów.");
            Cursor.Current=Cursors.Default;

        }

        /// <summary>
        /// Appends the text plus CRLF without thread marshalling, so it must be called on the UI
        /// thread, as the handlers below ensure.
        /// </summary>
        public void WriteToConsole(string txt)
        {
            _uiConsoleTextBox.Text += txt + "\r\n";
        }

        private void _clientEngine_NewClientSubscribed(object sender,Client client)
        {
            if (!this.InvokeRequired)
            {
                // Matching ids means the event is for this client's own subscription; any other id
                // is another player joining.
                if (Utils.Client.Id != client.Id)
                    WriteToConsole("Podłączył się nowy klient: " + client.Name);
                else
                    WriteToConsole("Udało podłączyć się do serwera.");
            }
            else
            {
                ClientHandler del = new ClientHandler(_clientEngine_NewClientSubscribed);
                // The handler re-runs itself on the UI thread, where InvokeRequired is false and
                // the first branch runs.
                BeginInvoke(del, new object[] {sender, client });
            }            
        }

        private void _clientEngine_CloseAllForStarting(object sender, object data)
        {
            if (!this.InvokeRequired)
            {
                // CloseAll is set before CloseSlow. data must be a SudokuEngine, or the cast
                // throws InvalidCastException. Multiplayer mode is switched on before NewGame
                // starts the game.
                MultiplayerForm w = ((MultiplayerForm)Parent);
                w.CloseAll = true;
                w.CloseSlow();
                Utils.IsMultiplayerMode = true;
                Utils.MainForm.NewGame((SudokuEngine)data);
            }
            else
            {
                ObjectEventHandler del = new ObjectEventHandler(_clientEngine_CloseAllForStarting);
                BeginInvoke(del, new object[] { sender , data });
            }
        }
	}
}
