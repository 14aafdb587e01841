using System.Windows.Forms;
using Sudoku.Model;

namespace Sudoku.View
{
  public partial class Piece
  {
    /// <summary>
    /// A left press takes a movable piece of the game panel, when the player may move.
    /// </summary>
    private void Piece_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left || _pieceType != PieceType.Dynamic || _gamePanel == null) return;
      // With a client connected, a drag waits for this player's turn.
      if (Utils.Client != null && !Utils.Client.IsMyTurn) return;

      _isHold = true;
      // Screen position at the press is the drag origin.
      _start = Cursor.Position;
      _startLocation = Location;
      BringToFront();
      _gamePanel.HoldPiece(this);
    }
  }
}
