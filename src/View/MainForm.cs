/*
 * Main borderless 1024×768 window that owns the running engine and its game panel. Each new or
 * restarted game builds a fresh GamePanel, swaps it in and disposes the old one later. The panel's
 * ShowMenu event opens the modal menu with the game clock paused. A one-second System.Timers.Timer
 * counts down the demo time from the form's creation, pushes the remaining time to the panel and
 * closes the application on the UI thread when the time runs out.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;
using Timer = System.Timers.Timer;

namespace Sudoku.View
{
	/// <summary>
	/// Główne okno gry z planszą
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Wersja demo: czas gry od startu programu
		/// </summary>
		private static readonly TimeSpan _DEMO_TIME = TimeSpan.FromMinutes(15);

		private SudokuEngine _sudoku;
		private GamePanel _gamePanel;
		private NotifyIcon _notifyIcon;
		private Timer _demoTimer;
		/// <summary>
		/// Set when the form object is created; the demo countdown is measured from here.
		/// </summary>
		private DateTime _startTime = DateTime.Now;

		public MainForm()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.Location = new Point(0, 0);
			this.ClientSize = new Size(1024, 768);
			this.Text = TxtFactory.Inst.ApplicationName;
			Utils.MainForm = this;

			_notifyIcon = new NotifyIcon();
			_notifyIcon.Icon = (Icon)new System.Resources.ResourceManager(typeof(BaseForm)).GetObject("$this.Icon");
			_notifyIcon.Text = TxtFactory.Inst.ApplicationName;
			_notifyIcon.Click += new EventHandler(_notifyIcon_Click);

			// The first game is built before the demo timer starts, so the first tick already has
			// a panel to write to.
			NewGame();
			SoundPlayer.Volume = Utils.Settings.SoundVolume;
			SoundsFactory.Instance.PlayProperMusic();

			_demoTimer = new Timer(1000);
			_demoTimer.Elapsed += new ElapsedEventHandler(_demoTimer_Elapsed);
			_demoTimer.Start();
		}

		/// <summary>
		/// Nowa gra pojedyncza z ustawień gracza
		/// </summary>
		public void NewGame()
		{
			Utils.IsMultiplayerMode = false;
			SudokuEngine sudoku = new SudokuEngine(Utils.Settings.Size, Utils.Settings.Level);
			sudoku.BuildNewGame();
			NewGame(sudoku);
		}

		/// <summary>
		/// Podana gra staje się grą w toku, na nowym panelu
		/// </summary>
		public void NewGame(SudokuEngine sudoku)
		{
			BitmapFactory.Instance.SetActiveSkin(Utils.Settings.Skin, sudoku.Size);
			_sudoku = sudoku;
			GamePanel oldPanel = _gamePanel;
			_gamePanel = new GamePanel(sudoku);
			_gamePanel.Location = new Point(0, 0);
			_gamePanel.ShowMenu += new EventHandler(_gamePanel_ShowMenu);
			// The new panel is added before the old one is removed, so the form is never left
			// without a panel.
			this.Controls.Add(_gamePanel);
			if (oldPanel != null)
			{
				this.Controls.Remove(oldPanel);
				// the old panel may still be in its own event handler
				BeginInvoke(new MethodInvoker(oldPanel.Dispose));
			}
		}

		/// <summary>
		/// Ta sama plansza od początku
		/// </summary>
		public void RestartGame()
		{
			_sudoku.RestartGame();
			NewGame(_sudoku);
		}

		private void _gamePanel_ShowMenu(object sender, EventArgs e)
		{
			// The game clock is held while the modal menu is open and resumes once ShowDialog
			// returns.
			_gamePanel.StopTimer();
			using (MenuForm menu = new MenuForm())
			{
				menu.ShowDialog(this);
			}
			_gamePanel.ResumeTimer();
		}

		public void MinimizeToTray()
		{
			this.Hide();
			_notifyIcon.Visible = true;
		}

		private void _notifyIcon_Click(object sender, EventArgs e)
		{
			// hidden from the modal menu (BOSS), the window is left disabled
			this.Enabled = true;
			this.Show();
			_notifyIcon.Visible = false;
		}

		private void _demoTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Example: 4 min 30 s after start, 15:00 minus 4:30 leaves 10:30, which is shown as
			// 00:10:30.
			TimeSpan remaining = _DEMO_TIME - (DateTime.Now - _startTime);
			if (remaining > TimeSpan.Zero)
			{
				_gamePanel.RemainingTime(remaining.ToString(@"hh\:mm\:ss"));
				return;
			}
			// With no SynchronizingObject set, Elapsed is raised on a thread-pool thread. The
			// timer is therefore stopped first, and the closing dialog is sent to the UI thread
			// through BeginInvoke.
			_demoTimer.Stop();
			BeginInvoke(new MethodInvoker(demoEnded));
		}

		private void demoEnded()
		{
			MessageForm.ShowFadeDialog(TxtFactory.Inst.DemoInfo, true);
			Utils.CloseApplication();
		}

		public SudokuEngine Sudoku
		{
			get { return _sudoku; }
		}

		public GamePanel GamePanel
		{
			get { return _gamePanel; }
		}

		public Timer DemoTimer
		{
			get { return _demoTimer; }
		}
	}
}
