/*
 * Shows the in-game menu as a skinned, semi-transparent form whose buttons open other dialogs or
 * act on Utils.MainForm. The constructor applies the skin, fills button captions from TxtFactory,
 * hooks key and skin handlers and lays the buttons out with setPositions. Dispose unhooks those
 * handlers again. Each click handler first checks IsShowing. It then either asks for confirmation
 * through MessageForm.ShowFadeDialog before a new game, restart or exit, or fades this menu out
 * with SlowHide, runs a modal child form and fades back in with SlowShow.
 */
namespace Sudoku.View
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Sudoku.BitmapLoader;
	using Sudoku.Model;

	public class MenuForm : BaseForm
	{
		SudokuButton _uiNewGameButton;
		SudokuButton _uiRestartButton;
		SudokuButton _uiProfilesButton;
		SudokuButton _uiTopScoresButton;
		SudokuButton _uiOptionsButton;
		SudokuButton _uiGameRulesButton;
		SudokuButton _uiExitButton;
		SudokuButton _uiBackToGameButton;
		SudokuButton _uiBossButton;
		/// <summary>
		/// Created and captioned like the other buttons, but hidden in the constructor and not
		/// moved by setPositions, so it stays at its designer location.
		/// </summary>
		SudokuButton _uiMultilplayerButton;
		private System.ComponentModel.Container components = null;

		public MenuForm()
		{
			InitializeComponent();
			// Called directly with null arguments so the background, font and form size are in
			// place before captions and layout. The same method later runs on every
			// Settings.SkinChanged.
			this.setActualSkin (this, null);

			_uiNewGameButton.Text = TxtFactory.Inst.NewGameOnMenu;
			_uiRestartButton.Text = TxtFactory.Inst.RestartOnMenu;
			_uiProfilesButton.Text = TxtFactory.Inst.ProfilesOnMenu;
			_uiTopScoresButton.Text = TxtFactory.Inst.TopScoresOnMenu;
			_uiOptionsButton.Text = TxtFactory.Inst.OptionsOnMenu;
			_uiGameRulesButton.Text = TxtFactory.Inst.GameRulesOnMenu;
			_uiExitButton.Text = TxtFactory.Inst.ExitOnMenu;
			_uiBackToGameButton.Text = TxtFactory.Inst.BackToGameOnMenu;			
			_uiBossButton.Text = TxtFactory.Inst.BossOnMenu;
			_uiMultilplayerButton.Text = TxtFactory.Inst.MutliplayerOnMenu;
            // Settings.SkinChanged is static, so this subscription keeps the form reachable until
            // Dispose removes it.
            Settings.SkinChanged += new EventHandler(this.setActualSkin);
            this.SizeChanged += new System.EventHandler(this.MenuForm_SizeChanged);
            // The inherited _KeyUp handler is attached to the form and to each button, so key
            // presses reach it whichever control has focus.
            this.KeyUp += new KeyEventHandler(_KeyUp);
			_uiNewGameButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiRestartButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiProfilesButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiTopScoresButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiOptionsButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiGameRulesButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiExitButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiBackToGameButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiBossButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiMultilplayerButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiMultilplayerButton.Visible = false;
            // setActualSkin ran before the SizeChanged handler was attached, so the first layout
            // has to be applied explicitly here.
            this.setPositions();
		}

        /// <summary>
        /// Locks the form to the menu background's size: any other size is reset and the buttons
        /// are repositioned. Resetting Size raises SizeChanged again, but the sizes then match, so
        /// it stops after one extra call.
        /// </summary>
        private void MenuForm_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.Size != BitmapFactory.Instance.MenuBackground.Size)
            {
                this.Size = BitmapFactory.Instance.MenuBackground.Size;
                this.setPositions();
            }
        }

	
		/// <summary>
		/// Shared by the constructor and Settings.SkinChanged; a new skin can bring a background of
		/// a different size, and the form is resized to match it.
		/// </summary>
		private void setActualSkin (object sender, EventArgs e)
		{
            this.BackgroundImage = BitmapFactory.Instance.MenuBackground;
            FontFactory.Instance.SetFontOnControl (this);
            this.Size = BitmapFactory.Instance.MenuBackground.Size;
        }


        /// <summary>
        /// Stacks the buttons vertically, with a small gap inside a group and a large gap between
        /// groups. With the designer height of 31 the tops are 42, 82, 139, 179, 219, 259, 316, 373
        /// and 413.
        /// </summary>
        private void setPositions()
        {
            int space_half = 9;
            int space_full = 26;
            int top = 42;
            int button_height = _uiNewGameButton.Height;
            _uiNewGameButton.Top = top;
            top += button_height + space_half;
            _uiRestartButton.Top = top;
            top += button_height + space_full;
            _uiProfilesButton.Top = top;
            top += button_height + space_half;
            _uiOptionsButton.Top = top;
            top += button_height + space_half;
            _uiGameRulesButton.Top = top;
            top += button_height + space_half;
            _uiTopScoresButton.Top = top;
            top += button_height + space_full;
            _uiBossButton.Top = top;
            top += button_height + space_full;
            _uiBackToGameButton.Top = top;
            top += button_height + space_half;
            _uiExitButton.Top = top;
        }

		protected override void Dispose( bool disposing )
		{
			// Removing a freshly created delegate works because delegates compare equal when
			// target and method match, so this detaches the handler added in the constructor.
			Sudoku.Model.Settings.SkinChanged -= new EventHandler(this.setActualSkin);
            this.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiNewGameButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiRestartButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiProfilesButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiTopScoresButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiOptionsButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiGameRulesButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiExitButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiBackToGameButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiBossButton.KeyUp -= new KeyEventHandler(_KeyUp);
			_uiNewGameButton.Click -= new EventHandler(this._uiNewGameButton_Click);
			_uiProfilesButton.Click -= new EventHandler(this._uiProfilesButton_Click);
			_uiRestartButton.Click -= new EventHandler(this._uiRestartButton_Click);
			_uiTopScoresButton.Click -= new EventHandler(this._uiTopScoresButton_Click);
			_uiOptionsButton.Click -= new EventHandler(this._uiOptionsButton_Click);
			_uiGameRulesButton.Click -= new EventHandler(this._uiGameRulesButton_Click);
			_uiExitButton.Click -= new EventHandler(this._uiExitButton_Click);
			_uiBackToGameButton.Click -= new EventHandler(this._uiBackToGameButton_Click);
			_uiBossButton.Click -= new EventHandler(this._uiBossButton_Click);
			// Only the designer components container is released here; the handler removal above
			// runs on both dispose paths.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this._uiNewGameButton = new Sudoku.View.SudokuButton();
			this._uiProfilesButton = new Sudoku.View.SudokuButton();
			this._uiRestartButton = new Sudoku.View.SudokuButton();
			this._uiTopScoresButton = new Sudoku.View.SudokuButton();
			this._uiOptionsButton = new Sudoku.View.SudokuButton();
			this._uiGameRulesButton = new Sudoku.View.SudokuButton();
			this._uiExitButton = new Sudoku.View.SudokuButton();
			this._uiBackToGameButton = new Sudoku.View.SudokuButton();
			this._uiBossButton = new Sudoku.View.SudokuButton();
			this._uiMultilplayerButton = new Sudoku.View.SudokuButton();
			this.SuspendLayout();
			// 
			// _uiNewGameButton
			// 
			this._uiNewGameButton.BackColor = System.Drawing.Color.Transparent;
			this._uiNewGameButton.IsEnabled = true;
			this._uiNewGameButton.Location = new System.Drawing.Point(54, 40);
			this._uiNewGameButton.Name = "_uiNewGameButton";
			this._uiNewGameButton.Size = new System.Drawing.Size(194, 31);
			this._uiNewGameButton.TabIndex = 0;
			this._uiNewGameButton.Click += new System.EventHandler(this._uiNewGameButton_Click);
			// 
			// _uiProfilesButton
			// 
			this._uiProfilesButton.BackColor = System.Drawing.Color.Transparent;
			this._uiProfilesButton.IsEnabled = true;
			this._uiProfilesButton.Location = new System.Drawing.Point(54, 169);
			this._uiProfilesButton.Name = "_uiProfilesButton";
			this._uiProfilesButton.Size = new System.Drawing.Size(194, 31);
			this._uiProfilesButton.TabIndex = 1;
			this._uiProfilesButton.Click += new System.EventHandler(this._uiProfilesButton_Click);
			// 
			// _uiRestartButton
			// 
			this._uiRestartButton.BackColor = System.Drawing.Color.Transparent;
			this._uiRestartButton.IsEnabled = true;
			this._uiRestartButton.Location = new System.Drawing.Point(54, 81);
			this._uiRestartButton.Name = "_uiRestartButton";
			this._uiRestartButton.Size = new System.Drawing.Size(194, 31);
			this._uiRestartButton.TabIndex = 2;
			this._uiRestartButton.Click += new System.EventHandler(this._uiRestartButton_Click);
			// 
			// _uiTopScoresButton
			// 
			this._uiTopScoresButton.BackColor = System.Drawing.Color.Transparent;
			this._uiTopScoresButton.IsEnabled = true;
			this._uiTopScoresButton.Location = new System.Drawing.Point(54, 129);
			this._uiTopScoresButton.Name = "_uiTopScoresButton";
			this._uiTopScoresButton.Size = new System.Drawing.Size(194, 31);
			this._uiTopScoresButton.TabIndex = 3;
			this._uiTopScoresButton.Click += new System.EventHandler(this._uiTopScoresButton_Click);
			// 
			// _uiOptionsButton
			// 
			this._uiOptionsButton.BackColor = System.Drawing.Color.Transparent;
			this._uiOptionsButton.IsEnabled = true;
			this._uiOptionsButton.Location = new System.Drawing.Point(54, 209);
			this._uiOptionsButton.Name = "_uiOptionsButton";
			this._uiOptionsButton.Size = new System.Drawing.Size(194, 31);
			this._uiOptionsButton.TabIndex = 4;
			this._uiOptionsButton.Click += new System.EventHandler(this._uiOptionsButton_Click);
			// 
			// _uiGameRulesButton
			// 
			this._uiGameRulesButton.BackColor = System.Drawing.Color.Transparent;
			this._uiGameRulesButton.IsEnabled = true;
			this._uiGameRulesButton.Location = new System.Drawing.Point(54, 249);
			this._uiGameRulesButton.Name = "_uiGameRulesButton";
			this._uiGameRulesButton.Size = new System.Drawing.Size(194, 31);
			this._uiGameRulesButton.TabIndex = 5;
			this._uiGameRulesButton.Click += new System.EventHandler(this._uiGameRulesButton_Click);
			// 
			// _uiExitButton
			// 
			this._uiExitButton.BackColor = System.Drawing.Color.Transparent;
			this._uiExitButton.IsEnabled = true;
			this._uiExitButton.Location = new System.Drawing.Point(54, 297);
			this._uiExitButton.Name = "_uiExitButton";
			this._uiExitButton.Size = new System.Drawing.Size(194, 31);
			this._uiExitButton.TabIndex = 6;
			this._uiExitButton.Click += new System.EventHandler(this._uiExitButton_Click);
			// 
			// _uiBackToGameButton
			// 
			this._uiBackToGameButton.BackColor = System.Drawing.Color.Transparent;
			this._uiBackToGameButton.IsEnabled = true;
			this._uiBackToGameButton.Location = new System.Drawing.Point(54, 336);
			this._uiBackToGameButton.Name = "_uiBackToGameButton";
			this._uiBackToGameButton.Size = new System.Drawing.Size(194, 31);
			this._uiBackToGameButton.TabIndex = 7;
			this._uiBackToGameButton.Click += new System.EventHandler(this._uiBackToGameButton_Click);
			// 
			// _uiBossButton
			// 
			this._uiBossButton.BackColor = System.Drawing.Color.Transparent;
			this._uiBossButton.IsEnabled = true;
			this._uiBossButton.Location = new System.Drawing.Point(54, 424);
			this._uiBossButton.Name = "_uiBossButton";
			this._uiBossButton.Size = new System.Drawing.Size(194, 31);
			this._uiBossButton.TabIndex = 8;
			this._uiBossButton.Click += new System.EventHandler(this._uiBossButton_Click);
			// 
			// _uiMultilplayerButton
			// 
			this._uiMultilplayerButton.BackColor = System.Drawing.Color.Transparent;
			this._uiMultilplayerButton.IsEnabled = true;
			this._uiMultilplayerButton.Location = new System.Drawing.Point(54, 378);
			this._uiMultilplayerButton.Name = "_uiMultilplayerButton";
			this._uiMultilplayerButton.Size = new System.Drawing.Size(194, 31);
			this._uiMultilplayerButton.TabIndex = 7;
			this._uiMultilplayerButton.Click += new System.EventHandler(this._uiMultilplayerButton_Click);
			// 
			// MenuForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(300, 500);
			this.Controls.Add(this._uiBossButton);
			this.Controls.Add(this._uiBackToGameButton);
			this.Controls.Add(this._uiExitButton);
			this.Controls.Add(this._uiGameRulesButton);
			this.Controls.Add(this._uiOptionsButton);
			this.Controls.Add(this._uiTopScoresButton);
			this.Controls.Add(this._uiRestartButton);
			this.Controls.Add(this._uiProfilesButton);
			this.Controls.Add(this._uiNewGameButton);
			this.Controls.Add(this._uiMultilplayerButton);
			this.Name = "MenuForm";
			this.Opacity = 0.85;
			this.Text = "MenuForm";
			this.ResumeLayout(false);
		}
		#endregion 

		/// <summary>
		/// Closes the menu only after the user confirms with Yes, then asks the main form for a new
		/// game; any other answer leaves the menu open.
		/// </summary>
		private void _uiNewGameButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			if (MessageForm.ShowFadeDialog (TxtFactory.Inst.EndGameQuestion) == DialogResult.Yes)
			{
				CloseSlow();
				Utils.MainForm.NewGame();
			}
		}

		private void _uiRestartButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			if (MessageForm.ShowFadeDialog (TxtFactory.Inst.EndGameQuestion) == DialogResult.Yes)
			{
				CloseSlow();
				Utils.MainForm.RestartGame();
			}
		}

		private void _uiTopScoresButton_Click(object sender, EventArgs e)
		{			
			if (!this.IsShowing)
				return;

			// The modal ShowDialog blocks until the child closes, so the menu is faded out for its
			// lifetime, faded back in, and the child is disposed afterwards.
			HighScoresForm dialog = new HighScoresForm();
			this.SlowHide();
			dialog.ShowDialog (this);
			this.SlowShow();
			dialog.Dispose();
		}

		private void _uiProfilesButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			ProfilesForm dialog = new ProfilesForm();
			this.SlowHide();
			dialog.ShowDialog (this);
			this.SlowShow();
			dialog.Dispose();
		}

		private void _uiOptionsButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			OptionsForm dialog = new OptionsForm();
			this.SlowHide();
			dialog.ShowDialog (this);
			// Repaints the menu before fading it back in, after the options dialog has closed.
			this.Refresh();
			this.SlowShow();
			// The flag is copied before Dispose so that the disposed dialog is not read. When it
			// is set, a new game starts and the menu closes.
			bool RestartGame = false;
            if (dialog.RestartGame)
                RestartGame = true;
			dialog.Dispose();
			if (RestartGame)
			{
				Utils.MainForm.NewGame();
				CloseSlow();
			}			
		}

		private void _uiGameRulesButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			RulesForm dialog = new RulesForm();
			this.SlowHide();
			dialog.ShowDialog (this);
			this.SlowShow();
			dialog.Dispose();
		}

		private void _uiExitButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			if (MessageForm.ShowFadeDialog (TxtFactory.Inst.ExitQuestion) == DialogResult.Yes)
			{
				Utils.CloseApplication();
			}			
		}

		private void _uiBackToGameButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			CloseSlow();
		}

		private void _uiBossButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			// Hide and Close skip the fade used elsewhere, so the menu disappears at once before
			// the main form goes to the tray.
			this.Hide();
			this.Close();
			Utils.MainForm.MinimizeToTray();
		}

		private void _uiMultilplayerButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			if (Utils.IsMultiplayerMode)
			{
				MessageBox.Show ("Jesteś już w trybie Multiplayer. Aby wejść w tą pozycję musisz najpierw się rozłączyć");				
			}

			MultiplayerForm dialog = new MultiplayerForm();
			this.SlowHide();
			dialog.ShowDialog (this);			 
			// Read before Dispose; when set, the menu itself closes after fading back in.
			bool closeAll = dialog.CloseAll;

            dialog.Dispose();

			this.SlowShow();

			///zamyka wszystkie okna i wychodzi do menu
			if (closeAll)
			{
				CloseSlow();
			}
		}

		

	}
}
