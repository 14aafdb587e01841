/*
 * Hosts the Sudoku play screen. On Load it places the board control and the pieces basket, and in
 * multiplayer also the chat, the message strip and the scores table, then creates one Piece
 * control for every given number and every hidden copy. Dragging runs through HoldPiece,
 * MouseIsMoving and ReleasePiece, which map the cursor to a board cell, ask the engine through
 * DropIn to accept the number, and then either snap the piece into the cell or animate it back
 * with movePieceTo. A right-click menu choice goes through the public DropPiece, which uses
 * BeginInvoke when it is called off the UI thread. The shared state is _holdedPiece, the engine in
 * _sudoku, and a pixel layout where cell i starts _frameBorder + i * (piece width + 1) from the
 * board's corner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Sudoku.Model;
using Sudoku.BitmapLoader;
using System.Drawing;
using Sudoku.Model.Multiplayer;

namespace Sudoku.View
{
    /// <summary>
    /// UserControl z grafiku gry
    /// </summary>
    public partial class GamePanel : UserControl
    {
        /// <summary>
        /// Środek planszy z przyciskami
        /// </summary>
        private const int _CENTER_OF_TABLE = 404;
        /// <summary>
        /// Szerokość tabelki z wynikami
        /// </summary>
        private const int MAX_LENGTH = 132;
        /// <summary>
        /// Wysokośc ciągu tekstu
        /// </summary>
        private const int HEIGHT = 20;
        /// <summary>
        /// Kontrolka z grą SudokuEngine
        /// </summary>
        private GameSudokuTable _gameSudokuTable;
        /// <summary>
        /// Kosz z figurami
        /// </summary>
        private PiecesPanel _piecesBasket;
        /// <summary>
        /// Okno z czatem sieciowym
        /// </summary>
        private ChatControl _chatControl;
        /// <summary>
        /// Kontrolka komunikatów wyświetlanych na planszy
        /// </summary>
        private MessagesControl _messagesControl;
        /// <summary>
        /// Kolor ramki wokoł miejsca przeciągania
        /// </summary>
        private readonly Color _colorOfFucusSquare;
        /// <summary>
        /// Pole tekstowe pokazujące czas jaki pozostał na wykonanie ruchu
        /// </summary>
        private Label _remainingTimeLabel;
        /// <summary>
        /// Obiekt logiczny reprezentujący grę
        /// </summary>
        private SudokuEngine _sudoku;
        /// <summary>
        /// Container na komponenty które umieścimy w GamePanel
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Obramowania planszy
        /// </summary>
        private int _frameBorder;
        /// <summary>
        /// Rozmiar pojedyńczej figury
        /// </summary>
        private Size _PIECE_SIZE;
        /// <summary>
        /// Timer odliczający czas
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Etykieta czasu
        /// </summary>
        private Label _uiGameTimeLabel;
        /// <summary>
        /// Przycisk do powrotu do menu
        /// </summary>
        private SudokuButton _uiMenuButton;
        /// <summary>
        /// Etykieta wyników
        /// </summary>
        private Label _uiScoresLabel;
        /// <summary>
        /// Trzymany element
        /// </summary>
        private Piece _holdedPiece;
        /// <summary>
        /// Flaga czy należy wyrysować kwadrat nad którym kursor myszki obecnie się znajduje
        /// </summary>
        private bool _drawSquare = false;
        /// <summary>
        /// Na jakiej pozycji znajduje się myszka
        /// </summary>
        private Point _mouseOnPosition;
        /// <summary>
        /// Czas gry
        /// </summary>
        private TimeSpan _gameTime;
        /// <summary>
        /// Obsługa eventu przyciśniecia przycisku z powrotem do menu
        /// </summary>
        public event EventHandler ShowMenu;
        /// <summary>
        /// The open context menu, or null when none is shown. EndGame checks it so that it can fade
        /// the menu out when the game ends from inside the menu's choice handler.
        /// </summary>
        private SudokuContextMenu _context;
        /// <summary>
        /// Board cell (column in X, row in Y) captured on right-click. context_ChoosedButton drops
        /// the chosen number here later, after the modal menu reports a choice.
        /// </summary>
        private Point _whenContextCursor;
        /// <summary>
        /// Przycisk do podania
        /// </summary>
        private SudokuButton _uiPassButton;
        /// <summary>
        /// Przycisk do rozłączenia
        /// </summary>
        private SudokuButton _uiDisconectButton;
        /// <summary>
        /// Label z tytułem zawierającym imię gracza
        /// </summary>
        private Label _uiTitlePlayerLabel;
        /// <summary>
        /// Label z tytułem zawierającym wynik gracza
        /// </summary>
        private Label _uiTitleScoresLabel;
        /// <summary>
        /// Labele z wynikami wszystkich graczy
        /// </summary>
        private Label[] _uiPlayersScoresLabels;
        /// <summary>
        /// Ustawia tło i czcionkę aktualnej skórki
        /// </summary>
        private void setActualSkin(object sender, EventArgs e)
        {
            // Handler for Settings.SkinChanged (it is detached in Dispose). It reapplies the
            // current skin's background and font to this control and its children.
            this.BackgroundImage = BitmapFactory.Instance.GamePanelBackground;
            FontFactory.Instance.SetFontOnControl(this);
        }
        /// <summary>
        /// Dispose, powinno być dodane na końcu
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Detaches the panel's handlers from the timer, the buttons, the global skin event and
            // the child controls. The global skin event matters most, because while it stays
            // attached it keeps this panel reachable after disposal.
            _timer.Tick -= new EventHandler(_timer_OnTick);
            _uiMenuButton.Click -= new EventHandler(_uiMenuButton_Click);
            Settings.SkinChanged -= new EventHandler(setActualSkin);
            _uiMenuButton.KeyUp -= new KeyEventHandler(_KeyUp);
            this.Load -= new EventHandler(GamePanel_Load);
            // The board and the basket are created only in GamePanel_Load. If the panel is
            // disposed before it ever loaded, they are still null, so they are checked before
            // their handlers are removed.
            if (_gameSudokuTable != null)
            {
                _gameSudokuTable.MouseMove -= new MouseEventHandler(_gameSudokuTable_MouseMove);
                _gameSudokuTable.Paint -= new PaintEventHandler(_gameSudokuTable_Paint);
                _gameSudokuTable.MouseUp -= new MouseEventHandler(_gameSudokuTable_OnMouseUp);
                _gameSudokuTable.KeyUp -= new KeyEventHandler(_KeyUp);
            }
            if (_piecesBasket != null)
                _piecesBasket.KeyUp -= new KeyEventHandler(_KeyUp);
             
            // The designer container owns the timer, so disposing it here also disposes _timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Metoda, inicjalizacja komponentów
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this._uiGameTimeLabel = new System.Windows.Forms.Label();
            this._uiScoresLabel = new System.Windows.Forms.Label();
            this._uiMenuButton = new Sudoku.View.SudokuButton();
            this._uiPassButton = new Sudoku.View.SudokuButton();
            this._uiDisconectButton = new Sudoku.View.SudokuButton();
            this.SuspendLayout();
            // 
            // _timer
            // 
            this._timer.Interval = 1000;
            // 
            // _uiGameTimeLabel
            // 
            this._uiGameTimeLabel.BackColor = System.Drawing.Color.Transparent;
            this._uiGameTimeLabel.Font = new System.Drawing.Font("Impact", 12F);
            this._uiGameTimeLabel.ForeColor = System.Drawing.Color.White;
            this._uiGameTimeLabel.Location = new System.Drawing.Point(852, 33);
            this._uiGameTimeLabel.Name = "_uiGameTimeLabel";
            this._uiGameTimeLabel.Size = new System.Drawing.Size(114, 18);
            this._uiGameTimeLabel.TabIndex = 1;
            this._uiGameTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _uiScoresLabel
            // 
            this._uiScoresLabel.BackColor = System.Drawing.Color.Transparent;
            this._uiScoresLabel.Font = new System.Drawing.Font("Impact", 12F);
            this._uiScoresLabel.ForeColor = System.Drawing.Color.White;
            this._uiScoresLabel.Location = new System.Drawing.Point(854, 54);
            this._uiScoresLabel.Name = "_uiScoresLabel";
            this._uiScoresLabel.Size = new System.Drawing.Size(114, 18);
            this._uiScoresLabel.TabIndex = 2;
            this._uiScoresLabel.Text = "Score:";
            this._uiScoresLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _uiMenuButton
            // 
            this._uiMenuButton.BackColor = System.Drawing.Color.Transparent;
            this._uiMenuButton.IsEnabled = true;
            this._uiMenuButton.Location = new System.Drawing.Point(20, 95);
            this._uiMenuButton.Name = "_uiMenuButton";
            this._uiMenuButton.Size = new System.Drawing.Size(92, 24);
            this._uiMenuButton.TabIndex = 3;
            // 
            // _uiPassButton
            // 
            this._uiPassButton.BackColor = System.Drawing.Color.Transparent;
            this._uiPassButton.IsEnabled = true;
            this._uiPassButton.Location = new System.Drawing.Point(20, 488);
            this._uiPassButton.Name = "_uiPassButton";
            this._uiPassButton.Size = new System.Drawing.Size(92, 24);
            this._uiPassButton.TabIndex = 3;
            this._uiPassButton.Visible = false;
            // 
            // _uiDisconectButton
            // 
            this._uiDisconectButton.BackColor = System.Drawing.Color.Transparent;
            this._uiDisconectButton.IsEnabled = true;
            this._uiDisconectButton.Location = new System.Drawing.Point(20, 128);
            this._uiDisconectButton.Name = "_uiDisconectButton";
            this._uiDisconectButton.Size = new System.Drawing.Size(92, 24);
            this._uiDisconectButton.TabIndex = 3;
            this._uiDisconectButton.Visible = false;
            // 
            // GamePanel
            // 
            this.Controls.Add(this._uiMenuButton);
            this.Controls.Add(this._uiScoresLabel);
            this.Controls.Add(this._uiGameTimeLabel);
            this.Controls.Add(this._uiPassButton);
            this.Controls.Add(this._uiDisconectButton);
            this.Name = "GamePanel";
            this.Size = new System.Drawing.Size(1024, 768);
            this.Load += new System.EventHandler(this.GamePanel_Load);
            this.ResumeLayout(false);

        }

        #endregion



        /// <summary>
        /// Metoda rysuje komponenty gry w miejscu zależnym od rozmiarów okna
        /// </summary>
        private void GamePanel_Load(object sender, EventArgs e)
        {
            // Layout is suspended while the board, the basket, the pieces and the multiplayer
            // controls are added, and resumed once at the end.
            this.SuspendLayout();
           
            #region Rysowanie stołu do gry
            
            _gameSudokuTable = new GameSudokuTable();
            // Centres the board vertically in the panel and horizontally around x =
            // _CENTER_OF_TABLE. For example, a 500 px wide board gets Left = 404 - 250 = 154.
            _gameSudokuTable.Top = (this.Height - _gameSudokuTable.Height) / 2;
            _gameSudokuTable.Left = _CENTER_OF_TABLE - _gameSudokuTable.Width / 2;
            _gameSudokuTable.MouseMove += new MouseEventHandler(_gameSudokuTable_MouseMove);
            _gameSudokuTable.Paint += new PaintEventHandler(_gameSudokuTable_Paint);
            _gameSudokuTable.MouseUp += new MouseEventHandler(_gameSudokuTable_OnMouseUp);
            _gameSudokuTable.KeyUp += new KeyEventHandler(_KeyUp);

            // The board must be in Controls before pieces are added. putNewPiece brings each piece
            // to the front, so pieces are drawn over the board.
            this.Controls.Add(_gameSudokuTable);
            #endregion
            #region Rysowanie figur do wstawienia
            _piecesBasket = new PiecesPanel();
            // Puts the basket's bottom edge _gameSudokuTable.Width below the board's top. For a
            // square board this lines the basket's bottom up with the board's bottom. The next
            // line keeps a gap of 2 * _frameBorder on the right.
            _piecesBasket.Top = _gameSudokuTable.Top + (_gameSudokuTable.Width - _piecesBasket.Height);
            _piecesBasket.Left = this.Width - _piecesBasket.Width - 2 * _frameBorder;
            _piecesBasket.KeyUp += new KeyEventHandler(_KeyUp);
            
            this.Controls.Add(_piecesBasket);
            #endregion
            #region Rysowanie elementów startowych

            // Both drawing calls need _gameSudokuTable and _piecesBasket to be positioned first,
            // because piece positions are computed from their Left and Top.
            drawStartingTable();

            #endregion
            #region Rysowanie koszyka

            drawBasket();

            #endregion
            #region Multiplayer
            // The multiplayer controls exist only in this branch. _chatControl, _messagesControl
            // and the score labels stay null in single-player, which is why later methods check
            // them.
            if (Utils.IsMultiplayerMode)
            {
                _chatControl = new ChatControl();
                // Centres the chat vertically in the strip between the board's bottom edge and the
                // panel's bottom edge.
                _chatControl.Top = _gameSudokuTable.Top + _gameSudokuTable.Height + (this.Height - _gameSudokuTable.Top - _gameSudokuTable.Height - _chatControl.Height) / 2;
                _chatControl.Left = 15;
                _chatControl.KeyUp += new KeyEventHandler(_KeyUp);
                this.Controls.Add(_chatControl);

                _messagesControl = new MessagesControl();
                _messagesControl.Top = 25;
                _messagesControl.Left = 420;
                // Shows whose turn it is right away, if the client already knows the current turn
                // holder.
                if (Utils.Client.ClientTurn != null)
                    _messagesControl.SetMessage(Utils.Client.ClientTurn.Name);
                this.Controls.Add(_messagesControl);

                BuildScoresTable();
                _uiPassButton.Visible = true;
                // Aligns the pass button's bottom edge with the board's bottom edge.
                _uiPassButton.Top = _gameSudokuTable.Top + _gameSudokuTable.Height - _uiPassButton.Height;
                _uiDisconectButton.Visible = true;
            }
            #endregion
            this.ResumeLayout(true);
            // The game clock starts only after the whole layout is built.
            StartTimer();
        }
        /// <summary>
        /// tworzy nową figurę w miejsca podanym jako drugi argument
        /// </summary>
        /// <param name="number"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        private Piece putNewPiece(int number, Point location, PieceType pieceType)
        {
            // Passes this panel to the Piece constructor. BringToFront keeps the new piece above
            // the board, the basket and pieces created earlier.
            Piece newElement = new Piece(number, pieceType, this);
            newElement.Location = location;
            newElement.KeyUp += new KeyEventHandler(_KeyUp);
            this.Controls.Add(newElement);
            newElement.BringToFront();
            return newElement;
        }
        /// <summary>
        /// Wylicza miejsce na którym powinna być wstawiona figura na stole 
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        private Point findPieceLocationOnTable(int i, int j)
        {
            // Cells are spaced piece width + 1 apart, which leaves a 1 px gap per cell index. With
            // a 40 px piece and border 0, cell 2 starts 2*40 + 2 = 82 px from the board's left
            // edge.
            int locX = _frameBorder + i * _PIECE_SIZE.Width + i + _gameSudokuTable.Left;
            int locY = _frameBorder + j * _PIECE_SIZE.Height + j + _gameSudokuTable.Top;
            return new Point(locX, locY);
        }
        /// <summary>
        /// Rysuje elementy startowe na planszy
        /// </summary>
        private void drawStartingTable()
        {
            // A value of 0 in ActualVersion means an empty cell. Every non-zero value becomes a
            // Static piece at its cell.
            for (int i = 0; i < _sudoku.Length; i++)
                for (int j = 0; j < _sudoku.Length; j++)
                    if (_sudoku.ActualVersion[i, j] != 0)
                        putNewPiece(
                            _sudoku.ActualVersion[i, j],
                             findPieceLocationOnTable(i, j),
                            PieceType.Static); 
        }
        /// <summary>
        /// Wylicza miejsce na którym powinna być wstawiona figura w koszyku 
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        private Point findPieceLocationOnBasket(int i, int j)
        {
            
            // Horizontal margin that centres a Size-by-Size grid inside the basket. The grid width
            // is 2 * border, plus one 1 px gap per column, plus Size piece widths. The same offset
            // is also used for the vertical position.
            int offset = (_piecesBasket.Width - 
                (2 * _frameBorder + _sudoku.Size + (_sudoku.Size * _PIECE_SIZE.Width))) / 2;
            int locX = _frameBorder + i * _PIECE_SIZE.Width + i + _piecesBasket.Left + offset;
            int locY = _frameBorder + j * _PIECE_SIZE.Height + j + _piecesBasket.Top + offset;
            return new Point(locX, locY);
        }
        
        /// <summary>
        /// Rysuje figury w koszyku
        /// </summary>
        private void drawBasket()
        {
            // number runs from 1 to Size * Size in row order, so number = i * Size + j + 1. It is
            // placed at basket column j, row i; with Size 3, number 5 lands at the middle cell (1,
            // 1).
            int number = 0;
            // table[number - 1] is how many copies of that number the engine reports as hidden.
            // Every copy is stacked at the same basket cell, and a count of 0 creates no piece.
            int[] table = _sudoku.HowManyHidden();
            for (int i = 0; i < _sudoku.Size; i++)
                for (int j = 0; j < _sudoku.Size; j++)
                {
                    number++;
                    for (int k = 0; k < table[number - 1]; k++)
                    {
                        Piece newElement =  putNewPiece(number,
                            findPieceLocationOnBasket(j, i), PieceType.Dynamic);
                        // Remembers the basket cell, so the piece can be sent back there when it
                        // is dragged off the board.
                        newElement.BasketLocation = newElement.Location;
                    }
                }
        }

        /// <summary>
        /// Handling of mouse events
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Repaints the score label as the mouse moves over the panel background.
            _uiScoresLabel.Refresh();
        }
        /// <summary>
        /// Będzie zawsze wywoływany jak będą przeciągani elementy planszy Sudoku
        /// </summary>
        /// <param name="piece"></param>
        public void HoldPiece(Piece piece)
        {
            // The held piece stays set until ReleasePiece clears it, and the drag handlers act
            // only while it is non-null.
            _holdedPiece = piece;
            // Lifting a piece off the board removes its number from the engine at once. WasInGame
            // records this, so that ReleasePiece can put the number back if the new drop is
            // rejected.
            if (_holdedPiece.IsInGame)
            {
                _holdedPiece.IsInGame = false;
                _sudoku.RemovePiece(_holdedPiece.InGamePosition);
                _holdedPiece.WasInGame = true;
            }
        }
        /// <summary>
        /// Metoda wywoływana jak poptrzymy przycisk myszki i wypuścimy
        /// </summary>
        public void ReleasePiece()
        {
            // A release with no piece held is ignored.
            if (_holdedPiece == null)
                return;
            if (isMouseOverGameTable())
            {
                Point pos = findPlaceOnGameTableBasedOnCursor();
                // The engine is asked first, with network propagation and scoring on. The piece is
                // moved to the cell only after the engine accepts the number.
                if (DropIn(_holdedPiece, pos, true, true))
                {
                    int locX = _frameBorder + pos.X * _PIECE_SIZE.Width + pos.X + _gameSudokuTable.Left;
                    int locY = _frameBorder + pos.Y * _PIECE_SIZE.Height + pos.Y + _gameSudokuTable.Top;
                    _holdedPiece.Location = new Point(locX, locY);
                    _holdedPiece.IsInGame = true;
                    _holdedPiece.InGamePosition = pos;
                    // Only a successful drop can finish the board, so the end check is done here.
                    if (_sudoku.GameIsEnded())
                        EndGame();
                }
                else
                {
                    // A rejected move of a piece that came from the board restores it at its old
                    // cell. That cell is found from StartLocation's pixels, with propagation off
                    // and scoring on. The piece is then animated back to StartLocation.
                    if (_holdedPiece.WasInGame)
                    {
                        DropIn(_holdedPiece,
                                findPlaceOnGameTableBasedOnPoint(_holdedPiece.StartLocation), false, true);
                        _holdedPiece.IsInGame = true;
                    }
                    movePieceTo(_holdedPiece, _holdedPiece.StartLocation);
                }
            }
            else
            {
                // A piece dropped outside the board goes back to its basket cell if it came off
                // the board. Otherwise it goes back to where the drag started.
                if (_holdedPiece.WasInGame)
                {
                    _holdedPiece.WasInGame = false;
                    movePieceTo(_holdedPiece, _holdedPiece.BasketLocation);
                }
                else movePieceTo(_holdedPiece, _holdedPiece.StartLocation);
            }
            // Clears the held piece after the drag square is reset and the piece has settled, then
            // shows the new score.
            resetDrawingSquare();
            _holdedPiece = null;
            refreshScore();
        }
        private void refreshScore()
        {
            // The label shows the localised score caption, a space, and the engine's current
            // score.
            _uiScoresLabel.Text = TxtFactory.Inst.Scores + " " + _sudoku.Scores;
        }
        /// <summary>
        /// Metoda poruszająca figurę na wskazaną pozycję
        /// </summary>
        /// <param name="pieceToMove"></param>
        /// <param name="location"></param>
        private void movePieceTo(Piece pieceToMove, Point location)
        {
            // An animation already running for this piece is not restarted.
            if (pieceToMove.IsMoving)
                return;
            // The real piece is hidden and the board repainted before the screenshot is taken, so
            // the frozen image does not show the piece at its old spot.
            pieceToMove.Visible = false;
            pieceToMove.IsMoving = true;
            _gameSudokuTable.Refresh();
           
            Piece newPiece = new Piece(pieceToMove.Number);
            newPiece.Location = pieceToMove.Location;
            newPiece.IsMoving = true;
            // The animation runs on a PictureBox holding a screenshot of this panel. The box
            // covers the panel in the main form, and a copy of the piece moves over it.
            PictureBox pbox = new PictureBox();
            pbox.BackColor = Color.Transparent;
            pbox.Size = this.Size;
            pbox.Location = this.Location;
            pbox.Image = ScreenShoter.GetScreenShot(this);
            pbox.Controls.Add(newPiece);
            Utils.MainForm.Controls.Add(pbox);
            pbox.BringToFront();

            double left = pieceToMove.Location.X;
            double top = pieceToMove.Location.Y;

            double distanceX = pieceToMove.Location.X - location.X;
            double distanceY = pieceToMove.Location.Y - location.Y;
            
            // vector = distance * 10000, so x and y are the unit direction divided by 10000.
            // Multiplied by DateTime ticks (100 ns each), the copy moves 1000 px per second. A 100
            // px move therefore takes about 0.1 s.
            double framesNumber = 0.0001;
            double vector = Math.Sqrt(distanceX * distanceX + distanceY * distanceY) / framesNumber;
            
            double x = distanceX / vector;
            double y = distanceY / vector;

            // Absolute distances are the stop thresholds: the loop runs until the copy has
            // travelled at least this far on both axes. With a zero distance on both axes, the
            // loop body never runs.
            distanceX = Math.Abs(distanceX);
            distanceY = Math.Abs(distanceY);
            
            DateTime t1 = DateTime.Now, t2;
            long at;
            // The hidden original keeps its starting position during the loop, so the gap between
            // it and the copy measures how far the copy has moved.
            while ((Math.Abs(pieceToMove.Left - newPiece.Left) < distanceX) ||
                  (Math.Abs(pieceToMove.Top - newPiece.Top) < distanceY))
            {
                t2 = DateTime.Now;
                // Each step advances by the real time elapsed since the last step, so the speed
                // does not depend on how fast the loop spins.
                at = t2.Ticks - t1.Ticks;
                t1 = t2;
                left -= x * at;
                top -= y * at;
                newPiece.Left = (int)left;
                newPiece.Top = (int)top;
                // Lets the UI repaint the copy and keep handling messages while this method blocks
                // in the loop.
                Application.DoEvents();
            }
            
            // After the animation the real piece jumps to the exact target and reappears. The
            // overlay and its screenshot bitmap are then removed and disposed.
            pieceToMove.Location = location;
            pieceToMove.Visible = true;
            Utils.MainForm.Controls.Remove(pbox);
            pbox.Image.Dispose();
            pbox.Image = null;
            pbox.Dispose();
            pieceToMove.IsMoving = false;

        }
        /// <summary>
        /// Metoda sprawdza czy wskaźnik myszy jest nad planszą sudoku
        /// </summary>
        /// <returns></returns>
        private bool isMouseOverGameTable()
        {
            // Converts the screen cursor position by subtracting this panel's Location. The check
            // is strict and excludes a frame of _frameBorder on every side of the board.
            if (Cursor.Position.X - Location.X > _gameSudokuTable.Location.X + _frameBorder)
                if (Cursor.Position.X - Location.X < _gameSudokuTable.Location.X + _gameSudokuTable.Width - _frameBorder)
                    if (Cursor.Position.Y - Location.Y > _gameSudokuTable.Location.Y + _frameBorder)
                        if (Cursor.Position.Y - Location.Y < _gameSudokuTable.Location.Y + _gameSudokuTable.Height - _frameBorder)
                            return true;
            return false;
        }
        /// <summary>
        /// Metoda sprawdza czy wskaźnik myszy jest nad koszykiem z figurami
        /// </summary>
        /// <returns></returns>
        private bool isMouseOverBasket()
        {
            // Unlike the board check, only the basket's top edge is inset by _frameBorder.
            if (Cursor.Position.X - Location.X > _piecesBasket.Location.X)
                if (Cursor.Position.X - Location.X < _piecesBasket.Location.X + _piecesBasket.Width)
                    if (Cursor.Position.Y - Location.Y > _piecesBasket.Location.Y + _frameBorder)
                        if (Cursor.Position.Y - Location.Y < _piecesBasket.Location.Y + _piecesBasket.Height)
                            return true;
            return false;
        }
        /// <summary>
        /// Jeżeli mamy pozycję na planszy to metoda zwróci wiersz i kolumnę na planszy
        /// </summary>
        /// <returns></returns>
        private Point findPlaceOnGameTableBasedOnCursor()
        {
            // Inverts the cell layout by dividing by piece width + 1. With a 40 px piece and
            // border 0, a cursor 85 px into the board gives index 85 / 41 = 2. X is the horizontal
            // index and Y the vertical, matching ActualVersion[i, j].
            int row = (Cursor.Position.X - Location.X - _gameSudokuTable.Left - _frameBorder) / (_PIECE_SIZE.Width + 1);
            int col = (Cursor.Position.Y - Location.Y - _gameSudokuTable.Top - _frameBorder) / (_PIECE_SIZE.Height + 1);
            return new Point(row, col);
        }
        /// <summary>
        /// Jeżeli mamy pozycję na planszy w pixelach to metoda zwróci wiersz i kolumnę na planszy
        /// </summary>
        /// <returns></returns>
        private Point findPlaceOnGameTableBasedOnPoint(Point pos)
        {
            // Works from a pixel point in panel coordinates instead of the cursor. It divides by
            // piece size - 1.
            int row = (pos.X - _frameBorder - _gameSudokuTable.Left) / (_PIECE_SIZE.Width - 1);
            int col = (pos.Y - _frameBorder - _gameSudokuTable.Top) / (_PIECE_SIZE.Height - 1);
            return new Point(row, col);
        }
        /// <summary>
        /// Będzie wywoływana jak ruszemy myszką jeżeli w rękach będziemy mieli jakiś element
        /// </summary>
        /// <param name="args"></param>
        public void MouseIsMoving(MouseEventArgs args)
        {
            // Acts only while the left button is down and a piece is held.
            if (args.Button == MouseButtons.Left && _holdedPiece != null)
            {
                _gameSudokuTable.MouseIsMoving(args);
                // Over the basket only the basket is repainted. Elsewhere the board is repainted
                // unless a hover square is already being drawn, in which case the board's own
                // mouse handler invalidates it.
                if (isMouseOverBasket())
                    _piecesBasket.Refresh();
                else if (_drawSquare == false)
                    _gameSudokuTable.Refresh();
            }
        }
        /// <summary>
        /// Metoda wywoływana jak myszka się pusza
        /// </summary>
        private void _gameSudokuTable_MouseMove(object sender, MouseEventArgs e)
        {
            // Any move without a left-button drag of a held piece over the board turns the hover
            // square off.
            if (e.Button != MouseButtons.Left || _holdedPiece == null ||
                !isMouseOverGameTable())
            {
                _drawSquare = false;
                return;
            }
            Point pos = findPlaceOnGameTableBasedOnCursor();
            _drawSquare = true;
            // The board is invalidated only when the cursor enters a different cell, not on every
            // pixel moved.
            if (pos != _mouseOnPosition)
            {
                _gameSudokuTable.Invalidate();
                _mouseOnPosition = pos;
            }
        }
        /// <summary>
        /// Metoda wywoływana jak rysujemy na gameTable, rysuje ramkę kwadratu
        /// </summary>
        private void _gameSudokuTable_Paint(object sender, PaintEventArgs e)
        {
            if (_drawSquare && _holdedPiece != null)
            {
                Point pos = findPlaceOnGameTableBasedOnCursor();
                // Unlike findPieceLocationOnTable, this omits the board's Left and Top, because it
                // draws with the board's own Graphics. The rectangle is one pixel larger than the
                // cell on each side.
                int locX = _frameBorder + pos.X * _PIECE_SIZE.Width + pos.X;
                int locY = _frameBorder + pos.Y * _PIECE_SIZE.Height + pos.Y;
                using (Pen pen = new Pen(_colorOfFucusSquare))
                    e.Graphics.DrawRectangle(pen,
                    locX - 1, locY - 1, _PIECE_SIZE.Width + 1, _PIECE_SIZE.Height + 1);
            }
        }
        /// <summary>
        /// Na każdy tick aktualizujemy label
        /// </summary>
        private void _timer_OnTick(object sender, EventArgs e)
        {
            // The timer interval is 1000 ms, so each tick adds one second. After 75 ticks the
            // label reads 00:01:15.
            _gameTime = _gameTime.Add(new TimeSpan(0, 0, 1));
            drawTime();
        }
        /// <summary>
        /// Metoda rysująca czas na etykiecie
        /// </summary>
        private void drawTime()
        {
            _uiGameTimeLabel.Text = _gameTime.ToString();
        }
        /// <summary>
        /// Stop
        /// </summary>
        public void StopTimer()
        {
            _timer.Stop();
        }
        /// <summary>
        /// Resume
        /// </summary>
        public void ResumeTimer()
        {
            _timer.Start();
        }
        /// <summary>
        /// Metoda kończąca grę
        /// </summary>
        private void EndGame()
        {
            // The clock is stopped before any dialog, so time spent in dialogs is not counted.
            StopTimer();
            // EndGame can run from inside the context menu's choice handler while that menu is
            // still showing. In that case the menu is faded out here.
            if (_context != null)
                _context.SlowHide();

            MessageForm.ShowFadeDialog(TxtFactory.Inst.WinMessage, true);
            
            //// Najlepsze wyniki
            ScoreRegistration tempRegistration
                = new ScoreRegistration(_sudoku.Scores, Utils.Settings.PlayerName, _gameTime);
            // The new result is added to the current high-score list and saved. It is then
            // selected in the high-scores dialog, which is shown modally before control returns to
            // the menu.
            AllHighScores.Instance.Actual.AddNewRegistration(tempRegistration);
            AllHighScores.Instance.Save();
            HighScoresForm hsForm = new HighScoresForm();
            hsForm.SelectScoreRegistration(tempRegistration);
            hsForm.ShowDialog(this);
            hsForm.Dispose();

            ShowMenu(this, null);
        }
        /// <summary>
        /// metoda powrotu
        /// </summary>
        private void _uiMenuButton_Click(object sender, EventArgs e)
        {
            // Raises ShowMenu, the same way Escape does through _KeyUp.
            ShowMenu(this, null);
        }
        /// <summary>
        /// metoda wywoływana jak kliknie prawy przycisk myszy na tabeli
        /// </summary>
        private void _gameSudokuTable_OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _whenContextCursor = findPlaceOnGameTableBasedOnCursor();
                // The menu opens only for an empty cell. It is centred on the click point,
                // converted from board coordinates to parent coordinates.
                if (_sudoku.IsPlaceFree(_whenContextCursor))
                {
                        _context = new SudokuContextMenu(_sudoku, _whenContextCursor);
                        _context.Location = new Point(
                            Left + _gameSudokuTable.Left + e.X - _context.Width / 2,
                            Top + _gameSudokuTable.Top + e.Y - _context.Height / 2);
                        _context.ChoosedButton += context_ChoosedButton;
                        // ShowDialog blocks until the menu closes. The menu is then disposed and
                        // _context set to null, so EndGame sees no open menu afterwards.
                        _context.ShowDialog();
                        _context.Dispose();
                        _context = null;
                }
            }
        }

        private void context_ChoosedButton(object sender, EventArgs e)
        {
            // Detaches itself at once, so that one menu raises at most one drop.
            _context.ChoosedButton -= context_ChoosedButton;
            Piece piece = (Piece)sender;
            // The sender is the chosen Piece. The drop happens only when there is no client
            // (single-player) or when it is this client's turn.
            if (Utils.Client == null || Utils.Client.IsMyTurn)
                DropPiece(piece.Number, _whenContextCursor, true, true);
        }
        
        /// <summary>
        /// Metoda która zapisuje liczbę na planszy
        /// metoda zwraca czy to można zignorować (true) lub trzeba przywrócić refSudoku do stanu poprzedniego
        /// </summary>
        /// <param name="piece"></param>
        /// <param name="place"></param>
        /// <returns></returns>
        public bool DropIn(Piece piece, Point place, bool propagateToAllClients, bool countScores)
        {
            
            // In multiplayer, a move the engine accepts is broadcast, if requested, as a MovePiece
            // action to all clients.
            if (Utils.IsMultiplayerMode)
            {
                
                if (_sudoku.DropIn(piece.Number, place, countScores))
                {
                    // rozprwozeniue informacji drogą sieciową
                    if (propagateToAllClients && Utils.Client != null)
                        Utils.Client.SendToAll(Actions.MovePiece, new MovingPiece(piece.Number, place, Utils.Client));
                    // After an accepted move, every Dynamic piece that is on the board is turned
                    // into a Static piece.
                    foreach (Control c in Controls)
                        if (c is Piece)
                            if (((Piece)c).IsInGame && ((Piece)c).PieceType == PieceType.Dynamic)
                                ((Piece)c).PieceType = PieceType.Static;
                    return true;
                }
                else return false;
            }
            // In single-player the engine's answer is returned unchanged.
            return _sudoku.DropIn(piece.Number, place, countScores);
        }
        private delegate void DropHandler(int number,
            Point position, bool propagateToAllClients, bool countScores);
        private delegate void EmptyHandler();
        public void DropPiece(int number, Point position,
            bool propagateToAllClients, bool countScores)
        {
            // When called from another thread, the call is re-queued on the UI thread through
            // BeginInvoke with the same arguments.
            if (this.InvokeRequired == false)
                foreach (Control c in Controls)
                {
                    if (c is Piece)
                    {
                        Piece piece = (Piece)c;
                        // Uses the first basket piece with this number that is Dynamic and not on
                        // the board. The return below stops after that one, and if no such piece
                        // exists nothing happens.
                        if (piece.PieceType == PieceType.Dynamic && piece.IsInGame == false
                            && piece.Number == number)
                        {
                            int locX = _frameBorder + position.X * _PIECE_SIZE.Width
                                       + position.X + _gameSudokuTable.Left;
                            int locY = _frameBorder + position.Y * _PIECE_SIZE.Height
                                       + position.Y + _gameSudokuTable.Top;
                            // Both outcomes first set the piece on the target cell. A rejected
                            // number is then animated from there back to its basket cell.
                            if (DropIn(piece, position, propagateToAllClients, countScores))
                            {
                                piece.Location = new Point(locX, locY);
                                piece.IsInGame = true;
                                piece.InGamePosition = position;
                                refreshScore();
                                if (_sudoku.GameIsEnded())
                                    EndGame();
                            }
                            else
                            {
                                piece.Location = new Point(locX, locY);
                                movePieceTo(piece, piece.BasketLocation);
                            }
                            return;
                        }
                    }

                }
            else
                BeginInvoke(new DropHandler(DropPiece),
                    number, position, propagateToAllClients, countScores);

        }

        /// <summary>
        ///  KeyUp
        /// Obsługa zdarzeń Key_Up
        /// </summary>
        /// <param name="e"></param>
        private void _KeyUp(object sender, KeyEventArgs e)
        {
            // Escape leaves to the menu. Ctrl+B minimises to the tray. Modifiers must equal
            // Control exactly, so Ctrl+Shift+B does not match.
            if (e.KeyData == Keys.Escape)
            {
               _uiMenuButton_Click(this, null);
            }
            if ((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.B))
            {
                Utils.MainForm.MinimizeToTray();
            }
        }

        /// <summary>
        /// Etykieta z czatu (udostępniana w celu ustawienia focusu na gamepanel oraz KeysKeyEvent)
        /// </summary>
        public ChatControl ChatControl
        {
            get
            {
                // Null outside multiplayer, because the chat is created only in GamePanel_Load's
                // multiplayer branch.
                return _chatControl;
            }
        }
        public void ShowNewTurn(string msg)
        {
            // Re-queued on the UI thread when called from elsewhere. Nothing happens while
            // disposing, or when there is no message control, as in single-player.
            if (this.InvokeRequired == false)
            {
                if (Disposing) return;
                if (_messagesControl != null)
                    _messagesControl.SetMessage(msg);
            }
            else BeginInvoke(new StringHandler(ShowNewTurn), msg);
        }
        private delegate void StringHandler(string str);
        public void RemainingTime(string time)
        {
            // Marshals to the UI thread in the same way, then prefixes the localised caption to
            // the given time text.
            if (this.InvokeRequired == false)
                _remainingTimeLabel.Text = TxtFactory.Inst.RemainingTimeLabel + time;
            else BeginInvoke(new StringHandler(RemainingTime), time);
        }
        /// <summary>
        /// Metoda tworząca tablicę z wyniikami
        /// </summary>
        public void BuildScoresTable()
        {
            if (this.InvokeRequired == false)
            {
                // The table is built only once, and later calls return at once. Titles sit at y =
                // 102 and each player row is HEIGHT (20) px lower.
                if (_uiTitlePlayerLabel != null)
                    return;
                int top = 102;
                
                _uiTitlePlayerLabel = new Label();
                addLabel(_uiTitlePlayerLabel, TxtFactory.Inst.PlayersLabelOnScoresTable, top, true);
                _uiTitleScoresLabel = new Label();
                addLabel(_uiTitleScoresLabel, TxtFactory.Inst.ScoresLabelOnScoresTable, top, false);

                top += HEIGHT;
                // The array is sized to the whole client list, but this client's slot is skipped
                // and stays null. This lets index i match Clients[i]; with three clients and self
                // at index 1, rows go to y = 122 and 142, and slot 1 is null.
                _uiPlayersScoresLabels = new Label[Utils.Client.Server.Clients.Count];

                for (int i = 0; i < Utils.Client.Server.Clients.Count; i++)
                {
                    Client client = (Client)Utils.Client.Server.Clients[i];
                    if (client.Id == Utils.Client.Id)
                        continue;
                    Label tempLabel;

                    tempLabel = new Label();
                    addLabel(tempLabel, client.Name, top, true);
                    _uiPlayersScoresLabels[i] = new Label();
                    addLabel(_uiPlayersScoresLabels[i], client.Scores.ToString(), top, false);

                    top += HEIGHT;
                }
            }
            else BeginInvoke(new EmptyHandler(BuildScoresTable));
        }
        /// <summary>
        /// Left-column labels start at x = 814. Right-column labels are moved left by their
        /// measured width so that they end at x = 998. Both columns use left-aligned text.
        /// </summary>
        private void addLabel(Label label, string txt, int top, bool isLeft)
        {
            label.Text = txt;
            label.Top = top;
            label.Font = FontFactory.Instance.CurrentFont;
            label.BackColor = Color.Transparent;
            label.ForeColor = FontFactory.Instance.FontColor;
            setLebelPrefferedSize(label);
            if (isLeft)
            {
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.Left = 814;
            }
            else
            {
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.Left = 998 - label.Width;
            }
            this.Controls.Add(label);
        }
        private void setLebelPrefferedSize(Label label)
        {
            Graphics g = label.CreateGraphics();
            // Measures the text within the MAX_LENGTH by HEIGHT box. The extra pixel added below
            // is there because the cast to int rounds the measured size down.
            SizeF sizeTxt = g.MeasureString(label.Text, label.Font, new SizeF(MAX_LENGTH, HEIGHT));
            g.Dispose();
            label.Size = new Size((int)sizeTxt.Width + 1, (int)sizeTxt.Height + 1);
        }
        /// <summary>
        /// Metoda odświeżająca tablicę wyników
        /// </summary>
        public void RefreshScoresTable()
        {
            // Uses index i into the array built by BuildScoresTable. The client list must have the
            // same order, and no more entries, than when the table was built. This client's null
            // slot is skipped.
            if (this.InvokeRequired == false)
            {
                for (int i = 0; i < Utils.Client.Server.Clients.Count; i++)
                {
                    Client client = (Client)Utils.Client.Server.Clients[i];
                    if (client.Id == Utils.Client.Id)
                        continue;
                    _uiPlayersScoresLabels[i].Text = client.Scores.ToString();
                    setLebelPrefferedSize(_uiPlayersScoresLabels[i]);
                    // Keeps the right edge at x = 998 after the new score text changes the label's
                    // width.
                    _uiPlayersScoresLabels[i].Left = 998 - _uiPlayersScoresLabels[i].Width;
                }
            }
            else BeginInvoke(new EmptyHandler(RefreshScoresTable));
               
        }
        /// <summary>
        /// Wywołanie metody z ClientState która zgłasza że nie możemy wykonać żadnego elementu
        /// </summary>
        private void _uiPassButton_Click(object sender, EventArgs e)
        {
            // Broadcasts a Pass action with no payload to all clients.
            Utils.Client.SendToAll(Actions.Pass, null);
        }
        /// <summary>
        /// metoda prerywająca grę w sieci
        /// </summary>
        private void _uiDisconectButton_Click(object sender, EventArgs e)
        {
            // Disconnects only after the user answers Yes. It then has the main form start a new
            // game.
            if (MessageForm.ShowFadeDialog("Jesteś pewien, że chcesz przerwać grę?") == DialogResult.Yes)
            {
                Utils.Client.Disconnect();
                Utils.MainForm.NewGame();
            }
        }
        /// <summary>
        /// Zwraca timer
        /// </summary>
        public Timer Timer
        {
            get
            {
                // Gives callers access to the game-clock timer, the same one that StopTimer and
                // ResumeTimer control.
                return _timer;
            }
        }
    }
}
