/*
 * UI tests that play through MainForm, GamePanel and SudokuEngine together, using the Ui helpers
 * to send mouse and key events and to answer dialogs. They cover dragging pieces onto and off the
 * board, and the right-click digit menu with and without move suggestions. They also cover winning
 * a small board and finding its score in the high scores, and restarting or replacing the game
 * from the menu. Each test checks both the engine state and what the panel shows.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sudoku.Model;
using Sudoku.View;
using Xunit;

namespace Sudoku.Tests
{
    /// <summary>
    /// Playing on the board, through GamePanel and SudokuEngine as MainForm joins them.
    /// </summary>
    public class GameTests
    {
        private static void drag(Piece piece, Point to)
        {
            // A full left-button press, move and release, from the piece's center to the target
            // point.
            Ui.Mouse(piece, "OnMouseDown", MouseButtons.Left, Ui.Center(piece));
            Ui.Mouse(piece, "OnMouseMove", MouseButtons.Left, to);
            Ui.Mouse(piece, "OnMouseUp", MouseButtons.Left, to);
        }

        private static Piece inBasket(GamePanel panel, int number)
        {
            // A movable piece with the given number that is still in the basket.
            return Ui.All<Piece>(panel).First(p => p.PieceType == PieceType.Dynamic && !p.IsInGame && p.Number == number);
        }

        private static Point freeCell(SudokuEngine sudoku, int skip = 0)
        {
            // Here free means empty on the current board, so cells filled by earlier drops are
            // skipped.
            for (int x = 0; x < sudoku.Length; x++)
                for (int y = 0; y < sudoku.Length; y++)
                    if (sudoku.ActualVersion[x, y] == 0 && skip-- == 0)
                        return new Point(x, y);
            throw new InvalidOperationException("no free cell");
        }

        [Fact]
        public void APieceDraggedOntoTheBoardStaysWhereItFitsAndFliesBackWhereItClashes()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame();
                GamePanel panel = form.GamePanel;
                SudokuEngine sudoku = form.Sudoku;

                Point free = freeCell(sudoku);
                int number = sudoku.GeneratedGameTable[free.X, free.Y];
                Piece piece = inBasket(panel, number);
                // The cell's solution number is dragged there, so the piece must stay.
                drag(piece, Ui.Cell(panel, free.X, free.Y));
                Assert.True(piece.IsInGame);
                Assert.Equal(number, sudoku.ActualVersion[free.X, free.Y]);
                int scores = sudoku.Scores;
                Assert.True(scores > 0);
                // The score label text follows the engine's score.
                Assert.Equal("Score: " + scores, Ui.Field<Label>(panel, "_uiScoresLabel").Text);

                // onto the taken cell
                Piece other = Ui.All<Piece>(panel).First(p => p.PieceType == PieceType.Dynamic && !p.IsInGame);
                drag(other, Ui.Cell(panel, free.X, free.Y));
                Assert.False(other.IsInGame);
                // A refused drag sends the piece back to its basket spot and leaves the cell as it
                // was.
                Assert.Equal(other.BasketLocation, other.Location);
                Assert.Equal(number, sudoku.ActualVersion[free.X, free.Y]);

                // onto a free cell whose row holds the number already
                Piece clashing = null;
                // Searches cells in x-then-y order for an empty one that has a basket piece whose
                // number already stands among the cells sharing its Y. The assignment inside the
                // lambda leaves clashing set to the piece found for that cell.
                Point next = Enumerable.Range(0, 81).Select(i => new Point(i / 9, i % 9)).First(c =>
                    sudoku.ActualVersion[c.X, c.Y] == 0 && (clashing = Ui.All<Piece>(panel).FirstOrDefault(p => !p.IsInGame
                        && p.PieceType == PieceType.Dynamic && Enumerable.Range(0, 9).Any(x => sudoku.ActualVersion[x, c.Y] == p.Number))) != null);
                drag(clashing, Ui.Cell(panel, next.X, next.Y));
                Assert.Equal(clashing.BasketLocation, clashing.Location);
                Assert.Equal(0, sudoku.ActualVersion[next.X, next.Y]);
                // The refused drop neither fills the cell nor changes the score.
                Assert.Equal(scores, sudoku.Scores);

                // the placed piece off the board
                drag(piece, Ui.Center(Ui.Field<PiecesPanel>(panel, "_piecesBasket")));
                Assert.False(piece.IsInGame);
                Assert.Equal(piece.BasketLocation, piece.Location);
                Assert.Equal(0, sudoku.ActualVersion[free.X, free.Y]);
                Assert.True(sudoku.Scores < scores);
            });
        }

        [Fact]
        public void TheDigitMenuOffersTheNumbersLeftOrThoseThatFitAndPlacesTheOneChosen()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame();
                GamePanel panel = form.GamePanel;
                SudokuEngine sudoku = form.Sudoku;
                GameSudokuTable table = Ui.Field<GameSudokuTable>(panel, "_gameSudokuTable");
                int[] offered = null;
                Point free = Point.Empty;
                // Runs when the context menu opens. It records the sorted numbers offered, then
                // clicks the piece with the cell's solution number.
                Action<SudokuContextMenu> choose = menu =>
                {
                    offered = Ui.All<Piece>(menu).Select(p => p.Number).OrderBy(n => n).ToArray();
                    Ui.Click(Ui.All<Piece>(menu).First(p => p.Number == sudoku.GeneratedGameTable[free.X, free.Y]));
                };

                sudoku.SuggestMoveEnabled = false;
                free = freeCell(sudoku);
                // Read before the menu opens, so it shows which numbers still have pieces off the
                // board.
                int[] left = sudoku.HowManyHidden();
                Ui.OnDialog(choose);
                Ui.Mouse(table, "OnMouseUp", MouseButtons.Right, Ui.Cell(panel, free.X, free.Y));
                // Without suggestions, the menu offers every number that still has a piece left.
                Assert.Equal(Enumerable.Range(1, 9).Where(n => left[n - 1] > 0), offered);
                Assert.Equal(sudoku.GeneratedGameTable[free.X, free.Y], sudoku.ActualVersion[free.X, free.Y]);
                Assert.Contains(Ui.All<Piece>(panel), p => p.IsInGame && p.InGamePosition == free);

                sudoku.SuggestMoveEnabled = true;
                free = freeCell(sudoku);
                // The numbers missing from the free cell's row, column and 3×3 box on the current
                // board.
                int[] fit = Enumerable.Range(1, 9).Where(n =>
                    Enumerable.Range(0, 9).All(i => sudoku.ActualVersion[free.X, i] != n && sudoku.ActualVersion[i, free.Y] != n
                        && sudoku.ActualVersion[free.X / 3 * 3 + i / 3, free.Y / 3 * 3 + i % 3] != n)).ToArray();
                Ui.OnDialog(choose);
                Ui.Mouse(table, "OnMouseUp", MouseButtons.Right, Ui.Cell(panel, free.X, free.Y));
                // With suggestions, the menu offers only those fitting numbers.
                Assert.Equal(fit, offered);
                Assert.Equal(sudoku.GeneratedGameTable[free.X, free.Y], sudoku.ActualVersion[free.X, free.Y]);
                // the closed menus are let go: no later skin change reaches them
                Assert.DoesNotContain(Ui.SkinListeners(), l => l is SudokuContextMenu);
            });
        }

        [Fact]
        public void AFullBoardWinsAndItsScoreStandsInTheHighScoresWithItsTime()
        {
            Ui.Run(() =>
            {
                // With the saved file removed, the win is the first entry read back from table 0.
                File.Delete("HighScores.xml");
                MainForm form = Ui.StartGame(2, 1);
                SudokuEngine sudoku = form.Sudoku;
                string highlighted = null;
                // Handlers for the three dialogs the win brings up: the win message, the high
                // scores with the new entry highlighted, and the menu, which is left by BACK TO
                // GAME.
                Ui.OnDialog<MessageForm>(message =>
                {
                    Assert.Equal("You won!", message.MessageText);
                    Ui.Click(Ui.Button(message, "OK"));
                });
                Ui.OnDialog<HighScoresForm>(scores =>
                {
                    // Size 2 is shown as dimension 4, the side of the board.
                    Assert.Equal("Dimension: 4, Level: 1", Ui.Find<Label>(scores, "_uiLevelAndSizeLabel").Text);
                    highlighted = string.Join("|", Ui.Descendants(scores).OfType<Label>()
                        .Where(l => l.BackColor.ToArgb() == Color.FromArgb(178, 180, 192).ToArgb()).Select(l => l.Text));
                    Ui.Click(Ui.Button(scores, "CLOSE"));
                });
                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "BACK TO GAME")));

                // Waiting for the clock to read one second makes the recorded time at least one
                // second.
                Assert.True(Ui.PumpUntil(() => Ui.Field<Label>(form.GamePanel, "_uiGameTimeLabel").Text == "00:00:01"));
                for (int x = 0; x < 4; x++)
                    for (int y = 0; y < 4; y++)
                        if (sudoku.ActualVersion[x, y] == 0)
                            form.GamePanel.DropPiece(sudoku.GeneratedGameTable[x, y], new Point(x, y), true, true);

                Assert.True(sudoku.GameIsEnded());
                ScoreRegistration won = AllHighScores.Load().List[0].Scores[0];
                Assert.Equal(sudoku.Scores, won.Scores);
                Assert.Equal(Utils.Settings.PlayerName, won.PlayerName);
                Assert.True(won.Time >= TimeSpan.FromSeconds(1) && won.Time < TimeSpan.FromMinutes(1));
                Assert.Equal(won.PlayerName + "|" + won.Time + "|" + won.Scores, highlighted);
            });
        }

        [Fact]
        public void TheMenuRestartsTheSameBoardOrStartsANewOneAfterAskingToEndTheGame()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame();
                SudokuEngine sudoku = form.Sudoku;
                Point free = freeCell(sudoku);
                form.GamePanel.DropPiece(sudoku.GeneratedGameTable[free.X, free.Y], free, true, true);

                Ui.OnDialog<MenuForm>(menu =>
                {
                    // The menu is open while the game timer is stopped.
                    Assert.False(form.GamePanel.Timer.Enabled);
                    Ui.Click(Ui.Button(menu, "RESTART"));
                });
                Ui.OnDialog<MessageForm>(message =>
                {
                    Assert.Equal("End game?", message.MessageText);
                    Ui.Click(Ui.Button(message, "YES"));
                });
                Ui.Click(Ui.Find<SudokuButton>(form.GamePanel, "_uiMenuButton"));
                // Restart keeps the same engine and clears the player's drops and score.
                Assert.Same(sudoku, form.Sudoku);
                Assert.Equal(0, sudoku.ActualVersion[free.X, free.Y]);
                Assert.Equal(0, sudoku.Scores);
                // 27 movable pieces are off the board again, the full count for the game
                // Ui.StartGame builds.
                Assert.Equal(27, Ui.All<Piece>(form.GamePanel).Count(p => p.PieceType == PieceType.Dynamic && !p.IsInGame));

                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "NEW GAME")));
                Ui.OnDialog<MessageForm>(message => Ui.Click(Ui.Button(message, "YES")));
                // Releasing Escape on the menu button opens the menu as well.
                Ui.Invoke(Ui.Find<SudokuButton>(form.GamePanel, "_uiMenuButton"), "OnKeyUp", new KeyEventArgs(Keys.Escape));
                Assert.NotSame(sudoku, form.Sudoku);
                // A new game brings a new engine and a new panel whose timer is running.
                Assert.True(form.GamePanel.Timer.Enabled);
                // The answered message box no longer listens for skin changes.
                Assert.DoesNotContain(Ui.SkinListeners(), l => l is MessageForm);
            });
        }
    }
}
