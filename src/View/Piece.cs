/*
 * Represents one draggable number tile. Its background bitmap is taken from the skin's dynamic or
 * static set by number, and it is reapplied when the skin or the piece type changes. While the
 * left button is held and IsMoving is false, mouse moves drag the piece by the cursor's screen
 * displacement and forward the event to the game panel. Releasing the button clears the hold flag,
 * resets the cursor and calls the panel's ReleasePiece. The other flags and positions are stored
 * here for outside code to read and set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Sudoku.BitmapLoader;
using Sudoku.Model;

namespace Sudoku.View
{
  public partial class Piece : UserControl
  {

    private int _number;

    private bool _isInGame = false;

    private bool _wasInGame = false;

    /// <summary>
    /// While true, both mouse handlers return at once, so drag input is ignored.
    /// </summary>
    private bool _isMoving = false;

    private bool _isHold = false;

    private PieceType _pieceType;

    private GamePanel _gamePanel;

    private Point _basketLocation;

    private Point _start;

    private Point _startLocation;

    /// <summary>
    /// Position, na kterou se definitivne umistila v poli.
    /// </summary>
    private Point _inGamePosition;

    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Creates a piece without a game panel; it does not subscribe to skin changes, and its
    /// mouse-up handler returns early because the panel is null.
    /// </summary>
    public Piece(int number)
    {
      InitializeComponent();
      _number = number;
      _pieceType = PieceType.Dynamic;
      _gamePanel = null;

      setActualSkin(this, null);
      this.Size = BitmapFactory.Instance.DynamicPieces[0].Size;
    }

    public Piece(int number, PieceType pieceType, GamePanel gamePanel)
    {
      InitializeComponent();
      _number = number;
      _pieceType = pieceType;
      _gamePanel = gamePanel;

      setActualSkin(this, null);
      this.Size = BitmapFactory.Instance.DynamicPieces[0].Size;
      Settings.SkinChanged += new EventHandler(setActualSkin);
    }

    private void setActualSkin(object sender, EventArgs e)
    {
      // Bitmaps are indexed from zero, so number 1 uses entry 0, and the number must be at least 1
      // and within the array.
      if (_pieceType == PieceType.Dynamic) this.BackgroundImage = BitmapFactory.Instance.DynamicPieces[_number - 1];
      else this.BackgroundImage = BitmapFactory.Instance.StaticPieces[_number - 1];
    }

    protected override void Dispose(bool disposing)
    {
      Settings.SkinChanged -= new EventHandler(setActualSkin);

      this.MouseUp -= new MouseEventHandler(Piece_MouseUp);
      this.MouseMove -= new MouseEventHandler(Piece_MouseMove);
      this.MouseDown -= new MouseEventHandler(Piece_MouseDown);

      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      // 
      // Piece
      // 
      this.Name = "Piece";
      this.MouseUp += new MouseEventHandler(Piece_MouseUp);
      this.MouseMove += new MouseEventHandler(Piece_MouseMove);
      this.MouseDown += new MouseEventHandler(Piece_MouseDown);
    }
    #endregion

    private void Piece_MouseMove(object sender, MouseEventArgs e)
    {
      if (_isMoving) return;

      if (e.Button == MouseButtons.Left && _isHold)
      {
        // The new location is the start location plus how far the cursor has moved in screen
        // coordinates. For example, start (10,20) with the cursor going from (100,100) to (130,95)
        // gives (40,15). Using Cursor.Position keeps this independent of the piece moving under
        // the pointer.
        this.Location = new Point(_startLocation.X + (Cursor.Position.X - _start.X), _startLocation.Y + (Cursor.Position.Y - _start.Y));
        _gamePanel.MouseIsMoving(e);

      }
    }

    private void Piece_MouseUp(object sender, MouseEventArgs e)
    {
      if (_isMoving) return;
      if (_gamePanel == null) return;

      _isHold = false;
      Cursor.Current = Cursors.Default;
      _gamePanel.ReleasePiece();
    }

    public Point StartLocation
    {
      get { return _startLocation; }
    }

    /// <summary>
    /// Returns the number of the sudoku. Pieces are implicit numbers 1-9.
    /// </summary>
    public int Number
    {
      get { return _number; }
    }

    public bool IsInGame
    {
      get { return _isInGame; }
      set { _isInGame = value; }
    }

    public Point InGamePosition
    {
      get { return _inGamePosition; }
      set { _inGamePosition = value; }
    }

    public Point BasketLocation
    {
      get { return _basketLocation; }
      set { _basketLocation = value; }
    }

    public bool WasInGame
    {
      get { return _wasInGame; }
      set { _wasInGame = value; }
    }

    public PieceType PieceType
    {
      get { return _pieceType; }
      set
      {
        _pieceType = value;
        setActualSkin(this, null);
      }
    }

    public bool IsMoving
    {
      get { return _isMoving; }
      set { _isMoving = value; }
    }
  }

}
