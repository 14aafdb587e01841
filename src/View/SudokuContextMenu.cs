/*
 * Pops up a basket form that offers the numbers a player may pick, one clickable Piece per number,
 * laid out in a Size by Size grid. The engine supplies one flag per number: from
 * GetWhichIsOnContext, or from GetWhichIsPossibleOnContext for the pointed cell when move
 * suggestions are enabled. Clicking a piece starts closing the form and raises ChoosedButton with
 * that Piece as sender. Moving the pointer out of the form also closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;

namespace Sudoku.View
{
	public class SudokuContextMenu : BaseForm
	{
		private SudokuEngine _sudoku;
		private Point 	_pointIsOver;
		private EventHandler ChoosedButtonHandler;
		public event EventHandler ChoosedButton
		{
			add
			{
				ChoosedButtonHandler += value;
			}
			remove
			{
				ChoosedButtonHandler -= value;
			}
		}

		private int _frameBorder = 8;
		private System.Drawing.Size _PIECE_SIZE;
		
		public SudokuContextMenu(SudokuEngine sudoku, Point pointIsOver)
		{
			InitializeComponent();
			_sudoku = sudoku;
			_pointIsOver = pointIsOver;
			
			_PIECE_SIZE = BitmapFactory.Instance.StaticPieces[0].Size;
			
			Settings.SkinChanged +=new EventHandler(setActualSkin);
			// Must run before drawPosibilities, because the layout centres pieces using the
			// basket's Width.
			setActualSkin (this, null);
			
			drawPosibilities();
			
			MouseLeave +=new EventHandler(SudokuContextMenu_MouseLeave);
			MouseMove +=new MouseEventHandler(SudokuContextMenu_MouseMove);
		}
		
		private void setActualSkin(object sender, EventArgs e)
		{
			BackgroundImage = BitmapFactory.Instance.PiecesBasket;
			Size = BitmapFactory.Instance.PiecesBasket.Size;
		}

		protected override void Dispose(bool disposing)
		{
			Settings.SkinChanged -= new EventHandler(setActualSkin);
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "SudokuContextMenu";
			this.Opacity = 0.87;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		}

		private void drawPosibilities()
		{
			int iPossibility = 0;
			bool[] possibilities = null;
			
			if (_sudoku.SuggestMoveEnabled == false)
			{
				possibilities = _sudoku.GetWhichIsOnContext();
			}
			else
			{
				possibilities = _sudoku.GetWhichIsPossibleOnContext(_pointIsOver);
			}
			
			for(int i = 0; i < _sudoku.Size; i++)
			{
				for(int j = 0; j < _sudoku.Size; j++)
				{
					// Flags are read row by row: for Size 3, index 4 is row 1, column 1 and shows
					// number 5. The array needs at least Size*Size entries.
					if(possibilities[iPossibility] != false)
					{
						Piece p = putNewPiece(iPossibility + 1, findPieceLocationOnBasket(j, i));
						p.BasketLocation = p.Location;
					}
					iPossibility++;
				}
			}
		}
		
		private Point findPieceLocationOnBasket(int i, int j)
		{
			// Centres the grid, which spans both frame borders plus a one-pixel gap and one piece
			// width per column. Width 200, Size 3 and pieces 50 wide give (200-(16+3+150))/2 = 15,
			// so column 1 starts at x = 8+50+1+15 = 74. The same margin, taken from Width, is used
			// for y.
			int microBorder = (Width - (2 * _frameBorder + _sudoku.Size + _sudoku.Size * _PIECE_SIZE.Width)) / 2;
			int x = _frameBorder + i * _PIECE_SIZE.Width + i + microBorder;
			int y = _frameBorder + j * _PIECE_SIZE.Height + j + microBorder;
			return new Point(x, y);
		}
		
		private Piece putNewPiece(int number, Point location)
		{
			Piece p = new Piece(number);
			p.Location = location;
			this.Controls.Add(p);
			p.BringToFront();
			p.Click +=new EventHandler(p_Click);
			return p;
		}

		private void p_Click(object sender, System.EventArgs e)
		{
			CloseSlow();
			if(ChoosedButtonHandler != null)
			{
				// Subscribers get the chosen Piece as sender and null event args.
				ChoosedButtonHandler(sender, null);
			}
		}

		private void SudokuContextMenu_MouseLeave(object sender, System.EventArgs e)
		{
			if (IsShowing == false)
			{
				return;
			}
			
			Point p = PointToClient(Control.MousePosition);
			
			// MouseLeave also fires when the pointer moves onto a child piece, so the form closes
			// only when the pointer is really outside its bounds; a position of exactly Width or
			// Height counts as inside.
			if(p.X < 0 || p.Y < 0 || p.X > Width || p.Y > Height)
			{
				CloseSlow();
			}
		}

		private void SudokuContextMenu_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (IsShowing == false)
			{
				return;
			}
			
			Point p = PointToClient(Control.MousePosition);
			
			if(p.X < 0 || p.Y < 0 || p.X > Width || p.Y > Height)
			{
				CloseSlow();
			}
		}
	}
}
