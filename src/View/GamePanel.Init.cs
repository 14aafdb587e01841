/*
 * Sets up a game panel for one engine. The constructor stores the engine, takes the piece size
 * from the first static piece bitmap, fills the button texts, adds a remaining-time label and
 * hooks the timer, button and skin events. StartTimer and resetDrawingSquare are small steps
 * called during play.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;

namespace Sudoku.View
{
    public partial class GamePanel
    {
        /// <summary>
        /// Panel gry dla podanej gry
        /// </summary>
        public GamePanel(SudokuEngine sudoku)
        {
            InitializeComponent();
            _sudoku = sudoku;
            _frameBorder = 8;
            // The piece size comes from the first static piece of the active skin, which
            // MainForm.NewGame sets just before it builds a panel.
            _PIECE_SIZE = BitmapFactory.Instance.StaticPieces[0].Size;
            _colorOfFucusSquare = FontFactory.Instance.FontColor;

            _uiMenuButton.Text = TxtFactory.Inst.MenuButtonText;
            _uiPassButton.Text = TxtFactory.Inst.PassButtonText;
            _uiDisconectButton.Text = TxtFactory.Inst.DisconectButtonTex;

            _remainingTimeLabel = new Label();
            _remainingTimeLabel.BackColor = Color.Transparent;
            _remainingTimeLabel.Location = new Point(852, 75);
            _remainingTimeLabel.Size = new Size(160, 18);
            this.Controls.Add(_remainingTimeLabel);

            _timer.Tick += new EventHandler(_timer_OnTick);
            _uiMenuButton.Click += new EventHandler(_uiMenuButton_Click);
            _uiMenuButton.KeyUp += new KeyEventHandler(_KeyUp);
            _uiPassButton.Click += new EventHandler(_uiPassButton_Click);
            _uiDisconectButton.Click += new EventHandler(_uiDisconectButton_Click);
            // SkinChanged is a static event. Calling the handler once right away applies the
            // current skin without waiting for a change.
            Settings.SkinChanged += new EventHandler(setActualSkin);
            setActualSkin(this, null);
        }

        /// <summary>
        /// Czas gry od zera
        /// </summary>
        public void StartTimer()
        {
            // The time is reset and drawn before the timer starts, so the label shows zero at once
            // and not only after the first tick.
            _gameTime = TimeSpan.Zero;
            drawTime();
            _timer.Start();
        }

        /// <summary>
        /// Ramka nad polem nie jest już rysowana
        /// </summary>
        private void resetDrawingSquare()
        {
            _drawSquare = false;
            _gameSudokuTable.Refresh();
        }
    }
}
