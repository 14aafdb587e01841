/*
 * Unit tests of SudokuEngine rules on freshly built games. They check that the generated board is
 * a valid solution with level hidden cells per box, and that DropIn refuses clashes and taken
 * cells. They also check that scores follow drops and removals, and that HowManyHidden counts the
 * pieces off the board. Further tests check that the game ends once every hidden cell is filled,
 * and that a high-score table keeps its ten fastest times through save and load.
 */
using System;
using System.Drawing;
using System.Linq;
using Sudoku.Model;
using Xunit;

namespace Sudoku.Tests
{
    /// <summary>
    /// The rules that the game on the board rests on.
    /// </summary>
    public class EngineTests
    {
        public EngineTests()
        {
            Ui.InTestFolder();
        }

        private static SudokuEngine newGame(int size, int level)
        {
            SudokuEngine sudoku = new SudokuEngine(size, level);
            sudoku.BuildNewGame();
            return sudoku;
        }

        /// <summary>
        /// Skips skip hidden cells in x-then-y order and returns the next one. Because &amp;&amp;
        /// short-circuits, skip is decremented only on hidden cells, so skip 1 gives the second
        /// hidden cell. The method throws when there are too few hidden cells.
        /// </summary>
        private static Point hidden(SudokuEngine sudoku, int skip = 0)
        {
            for (int x = 0; x < sudoku.Length; x++)
                for (int y = 0; y < sudoku.Length; y++)
                    if (sudoku.HiddenFieldsTable[x, y] && skip-- == 0)
                        return new Point(x, y);
            throw new InvalidOperationException();
        }

        [Theory]
        [InlineData(2, 3)]
        [InlineData(3, 5)]
        [InlineData(4, 14)]
        public void TheGeneratorGivesAFullValidBoardAndHidesLevelCellsInEachBox(int size, int level)
        {
            SudokuEngine sudoku = newGame(size, level);
            int length = size * size;
            int[] numbers = Enumerable.Range(1, length).ToArray();
            for (int i = 0; i < length; i++)
            {
                Assert.Equal(numbers, Enumerable.Range(0, length).Select(j => sudoku.GeneratedGameTable[i, j]).OrderBy(n => n));
                Assert.Equal(numbers, Enumerable.Range(0, length).Select(j => sudoku.GeneratedGameTable[j, i]).OrderBy(n => n));
                // Box i starts at row i / size and column i % size, counted in boxes. For size 3
                // and i = 5, that is cell (3, 6).
                int bx = i / size * size, by = i % size * size;
                Assert.Equal(numbers, Enumerable.Range(0, length).Select(j => sudoku.GeneratedGameTable[bx + j / size, by + j % size]).OrderBy(n => n));
                // Each box hides exactly level cells, so a game hides level × length cells in all.
                Assert.Equal(level, Enumerable.Range(0, length).Count(j => sudoku.HiddenFieldsTable[bx + j / size, by + j % size]));
            }
            for (int x = 0; x < length; x++)
                for (int y = 0; y < length; y++)
                    Assert.Equal(sudoku.HiddenFieldsTable[x, y] ? 0 : sudoku.GeneratedGameTable[x, y], sudoku.ActualVersion[x, y]);
        }

        [Fact]
        public void DropInRefusesAClashInTheRowTheColumnOrTheBoxAndATakenCell()
        {
            SudokuEngine sudoku = newGame(3, 7);
            Point free = hidden(sudoku);
            int fits = sudoku.GeneratedGameTable[free.X, free.Y];
            int[,] board = sudoku.ActualVersion;
            Func<Func<int, Point>, bool> refused = along =>
            {
                // Takes another empty cell on the given line and fills it with that cell's own
                // generated number. In a valid solution that number differs from the free cell's,
                // so a refused drop can only come from the clash. The cell is cleared again so
                // each line is tested on the same board.
                Point other = Enumerable.Range(0, 9).Select(along).First(p => p != free && board[p.X, p.Y] == 0);
                int number = sudoku.GeneratedGameTable[other.X, other.Y];
                board[other.X, other.Y] = number;
                bool dropped = sudoku.DropIn(number, free, true);
                board[other.X, other.Y] = 0;
                return !dropped;
            };
            Assert.True(refused(i => new Point(free.X, i)));
            Assert.True(refused(i => new Point(i, free.Y)));
            Assert.True(refused(i => new Point(free.X / 3 * 3 + i / 3, free.Y / 3 * 3 + i % 3)));
            Assert.Equal(0, board[free.X, free.Y]);

            Assert.True(sudoku.DropIn(fits, free, true));
            // A second drop on the now filled cell is refused even with the right number.
            Assert.False(sudoku.DropIn(fits, free, true));
            Assert.False(sudoku.IsPlaceFree(free));
        }

        [Fact]
        public void TheScoreAddsTheRowColumnAndBoxOfADropAndLosesThemWithTheRemoval()
        {
            SudokuEngine sudoku = newGame(2, 2);
            Point first = hidden(sudoku);
            int[,] board = sudoku.ActualVersion;
            Assert.True(sudoku.DropIn(sudoku.GeneratedGameTable[first.X, first.Y], first, true));
            // The score of a counted drop is the sum of its row, column and box after the drop, so
            // the dropped number itself counts three times.
            int expected = Enumerable.Range(0, 4).Sum(i => board[first.X, i] + board[i, first.Y]
                + board[first.X / 2 * 2 + i / 2, first.Y / 2 * 2 + i % 2]);
            Assert.Equal(expected, sudoku.Scores);

            Point second = hidden(sudoku, 1);
            // A drop with false as the last argument leaves the score unchanged.
            Assert.True(sudoku.DropIn(sudoku.GeneratedGameTable[second.X, second.Y], second, false));
            Assert.Equal(expected, sudoku.Scores);

            sudoku.RemovePiece(first);
            Assert.Equal(0, sudoku.Scores);
            Assert.True(sudoku.IsPlaceFree(first));
        }

        [Fact]
        public void HowManyHiddenCountsThePiecesOffTheBoardAfterDropsAndRemovals()
        {
            SudokuEngine sudoku = newGame(3, 4);
            Func<int[]> expected = () => Enumerable.Range(1, 9).Select(n =>
                Enumerable.Range(0, 81).Count(i => sudoku.HiddenFieldsTable[i / 9, i % 9] && sudoku.ActualVersion[i / 9, i % 9] == 0
                    && sudoku.GeneratedGameTable[i / 9, i % 9] == n)).ToArray();
            // Size 3 at level 4 hides 4 cells in each of 9 boxes, so 36 pieces start off the
            // board.
            Assert.Equal(36, sudoku.HowManyHidden().Sum());
            Assert.Equal(expected(), sudoku.HowManyHidden());

            Point cell = hidden(sudoku, 5);
            int number = sudoku.GeneratedGameTable[cell.X, cell.Y];
            sudoku.DropIn(number, cell, true);
            Assert.Equal(expected(), sudoku.HowManyHidden());
            // The context flag for a number is set exactly when pieces of that number remain.
            Assert.Equal(sudoku.HowManyHidden()[number - 1] > 0, sudoku.GetWhichIsOnContext()[number - 1]);

            sudoku.RemovePiece(cell);
            Assert.Equal(expected(), sudoku.HowManyHidden());
        }

        [Fact]
        public void TheGameEndsWhenTheLastCellIsFilled()
        {
            SudokuEngine sudoku = newGame(2, 3);
            // Size 2 at level 3 hides 3 cells in each of 4 boxes, 12 in all, and skip i picks the
            // next of them each round.
            for (int i = 0; i < 12; i++)
            {
                Assert.False(sudoku.GameIsEnded());
                Point cell = hidden(sudoku, i);
                Assert.True(sudoku.DropIn(sudoku.GeneratedGameTable[cell.X, cell.Y], cell, true));
            }
            Assert.True(sudoku.GameIsEnded());

            sudoku.RestartGame();
            Assert.False(sudoku.GameIsEnded());
            Assert.Equal(0, sudoku.Scores);
        }

        [Fact]
        public void HighScoresKeepTenInTimeOrderAndSurviveSaveAndLoad()
        {
            HighScores table = AllHighScores.Instance.List[5];
            // Twelve entries arrive in mixed order. The table keeps the ten shortest times in
            // ascending order and drops 100 s and 110 s.
            foreach (int seconds in new[] { 50, 20, 70, 10, 40, 90, 30, 80, 60, 100, 5, 110 })
                table.AddNewRegistration(new ScoreRegistration(seconds * 2, "P" + seconds, TimeSpan.FromSeconds(seconds)));
            int[] kept = { 5, 10, 20, 30, 40, 50, 60, 70, 80, 90 };
            Assert.Equal(kept, table.Scores.Select(r => (int)r.Time.TotalSeconds));
            // With ten entries all at 90 s or less, a 95 s time is refused.
            Assert.False(table.AddNewRegistration(new ScoreRegistration(1, "late", TimeSpan.FromSeconds(95))));

            AllHighScores.Instance.Save();
            // After loading, table 5 is the one for size 3 and level 3.
            HighScores loaded = AllHighScores.Load().List[5];
            Assert.Equal(3, loaded.Size);
            Assert.Equal(3, loaded.Level);
            Assert.Equal(kept, loaded.Scores.Select(r => (int)r.Time.TotalSeconds));
            Assert.Equal(kept.Select(s => "P" + s), loaded.Scores.Select(r => r.PlayerName));
            Assert.Equal(kept.Select(s => s * 2), loaded.Scores.Select(r => r.Scores));
        }
    }
}
