/*
 * Starts a default 9 by 9 game at level 3 and checks what the first screen holds. The main form
 * must be registered in Utils with the game panel, and there must be a static piece for each given
 * number and a dynamic piece for each empty cell. Both clocks must be running.
 */
using System.Linq;
using System.Windows.Forms;
using Sudoku.Model;
using Sudoku.View;
using Xunit;

namespace Sudoku.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameOpensWithTheBoardItsBasketTheGameTimeAndTheDemoTimeLeft()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame();
                GamePanel panel = form.GamePanel;
                Assert.Same(form, Utils.MainForm);
                Assert.Contains(panel, form.Controls.Cast<Control>());
                Assert.Equal(9, form.Sudoku.Length);

                Piece[] pieces = Ui.All<Piece>(panel).ToArray();
                int given = form.Sudoku.ActualVersion.Cast<int>().Count(n => n != 0);
                // Level 3 leaves 9 * 3 = 27 of the 81 cells empty, so 54 are given.
                Assert.Equal(81 - 9 * 3, given);
                Assert.Equal(given, pieces.Count(p => p.PieceType == PieceType.Static));
                Assert.Equal(81 - given, pieces.Count(p => p.PieceType == PieceType.Dynamic));

                Assert.True(Ui.PumpUntil(() => Ui.Field<Label>(panel, "_uiGameTimeLabel").Text == "00:00:01"));
                // The countdown prefix matches any remaining time from 00:14:50 to 00:14:59.
                Assert.True(Ui.PumpUntil(() => Ui.Field<Label>(panel, "_remainingTimeLabel").Text.StartsWith("Time left: 00:14:5")));
            });
        }
    }
}
