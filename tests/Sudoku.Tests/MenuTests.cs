/*
 * Drives the game's menu dialogs on a UI test thread and checks what each one leaves behind in the
 * settings, the profiles, the saved XML and the main form. Each test starts a game with
 * Ui.StartGame and queues answers with Ui.OnDialog in the order the dialogs will appear. Only then
 * does it click the board's menu button, because that click does not return until the whole chain
 * of dialogs it opens has been answered and closed. The asserts after the click therefore see the
 * final state. The EXIT case runs ExitJob in a separate process, because the game ends its own
 * process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Sudoku.BitmapLoader;
using Sudoku.Model;
using Sudoku.View;
using Xunit;

namespace Sudoku.Tests
{
    /// <summary>
    /// The menu's dialogs, opened from the running game as MenuForm opens them.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Only queues the answer: the MenuForm is answered by clicking the named button once
        /// openMenu shows it, so call this before openMenu.
        /// </summary>
        private static void fromMenu(MainForm form, string button)
        {
            Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, button)));
        }

        /// <summary>
        /// Clicks the board's menu button, which plays out every dialog answer queued before it.
        /// </summary>
        private static void openMenu(MainForm form)
        {
            Ui.Click(Ui.Find<SudokuButton>(form.GamePanel, "_uiMenuButton"));
        }

        /// <summary>
        /// Picks, among the dialog's direct child picture boxes, the one whose Tag holds the board
        /// dimension; Single throws if none or several match.
        /// </summary>
        private static PictureBox dimension(OptionsForm options, int size)
        {
            return Ui.All<PictureBox>(options).Single(p => (int)p.Tag == size);
        }

        [Fact]
        public void OptionsOkSavesTheSettingsAndStartsANewGameWithThem()
        {
            // The settings are set before StartGame so the new game reads them. Suggestions begin
            // off so that the checkbox toggle below turns them on.
            Ui.Run(() =>
            {
                Utils.Settings.Skin = SkinEnum.Japan;
                Utils.Settings.SuggestMoveEnabled = false;
                MainForm form = Ui.StartGame(3, 3);
                fromMenu(form, "OPTIONS");
                Ui.OnDialog<OptionsForm>(options =>
                {
                    // Dimension 2 keeps level 3, since the level maximum for dimension 2 is 3, as
                    // the next test shows.
                    Ui.Click(dimension(options, 2));
                    Ui.All<RadioButton>(options).Single(r => r.Text == "ScienceFiction").Checked = true;
                    // A mouse-up on the dialog's only checkbox flips suggest-move; Point.Empty
                    // first moves the cursor to the screen's corner.
                    Ui.Mouse(Ui.All<SudokuCheckBox>(options).Single(), "OnMouseUp", MouseButtons.Left, Point.Empty);
                    Ui.Click(Ui.Button(options, "OK"));
                });
                // No MenuForm answer is queued after OK, so OK starts the new game instead of
                // returning to the menu.
                openMenu(form);

                Assert.Equal(2, Utils.Settings.Size);
                Assert.Equal(3, Utils.Settings.Level);
                Assert.Equal(SkinEnum.ScienceFiction, Utils.Settings.Skin);
                Assert.True(Utils.Settings.SuggestMoveEnabled);
                // A dimension of 2 gives a board of 2 * 2 = 4.
                Assert.Equal(4, form.Sudoku.Length);
                Assert.True(form.Sudoku.SuggestMoveEnabled);
                // Compares the top-left pixel of the panel's background bitmap with a fixed
                // colour.
                Assert.Equal(Color.FromArgb(0x38, 0x54, 0x6e).ToArgb(), ((Bitmap)form.GamePanel.BackgroundImage).GetPixel(0, 0).ToArgb());
                // OK also writes Settings.xml into the test's current folder.
                Assert.Contains("<Skin>ScienceFiction</Skin>", File.ReadAllText("Settings.xml"));
                Assert.Contains("<Size>2</Size>", File.ReadAllText("Settings.xml"));
            });
        }

        [Fact]
        public void OptionsLevelFollowsTheDimensionAndCancelKeepsTheSettings()
        {
            Ui.Run(() =>
            {
                Utils.Settings.SuggestMoveEnabled = false;
                MainForm form = Ui.StartGame(3, 6);
                SudokuEngine sudoku = form.Sudoku;
                fromMenu(form, "OPTIONS");
                Ui.OnDialog<OptionsForm>(options =>
                {
                    // The first ProgresControl among the dialog's direct children is the level
                    // control.
                    ProgresControl level = Ui.All<ProgresControl>(options).First();
                    Assert.Equal(6, level.ActualValue);
                    // Raising the dimension to 4 widens the maximum to 14 and leaves level 6 as it
                    // is. Dropping to 2 cuts the maximum to 3 and pulls level 6 down to 3.
                    Ui.Click(dimension(options, 4));
                    Assert.Equal(14, level.MaxValue);
                    Assert.Equal(6, level.ActualValue);
                    Ui.Click(dimension(options, 2));
                    Assert.Equal(3, level.MaxValue);
                    Assert.Equal(3, level.ActualValue);
                    // CANCEL must discard every one of these dialog changes.
                    Ui.Mouse(Ui.All<SudokuCheckBox>(options).Single(), "OnMouseUp", MouseButtons.Left, Point.Empty);
                    Ui.Click(Ui.Button(options, "CANCEL"));
                });
                // CANCEL returns to the menu, so the menu needs its own answer to get back to the
                // game.
                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "BACK TO GAME")));
                openMenu(form);

                // The same instance shows that no new game was started.
                Assert.Same(sudoku, form.Sudoku);
                Assert.Equal(3, Utils.Settings.Size);
                Assert.Equal(6, Utils.Settings.Level);
                Assert.False(Utils.Settings.SuggestMoveEnabled);
            });
        }

        [Fact]
        public void AProfileMadeNamedAndChosenIsTheCurrentOneOnTheNextStart()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame();
                Guid current = ProfilesContainer.Instance.CurrentID;
                fromMenu(form, "PROFILES");
                Ui.OnDialog<ProfilesForm>(profiles =>
                {
                    // NEW adds a profile with an edit box holding "Anonymous". Enter on key-up
                    // commits the typed name and replaces the box with a label.
                    Ui.Click(Ui.Button(profiles, "NEW"));
                    TextBox edited = Ui.Descendants(profiles).OfType<TextBox>().Single();
                    Assert.Equal("Anonymous", edited.Text);
                    edited.Text = "Zosia";
                    Ui.Invoke(edited, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                    Assert.Empty(Ui.Descendants(profiles).OfType<TextBox>());
                    Assert.Contains(Ui.Descendants(profiles).OfType<Label>(), l => l.Text == "Zosia");
                    // CHOOSE loads the selected profile, here the new one, after a MessageForm
                    // asks for confirmation.
                    Ui.Click(Ui.Button(profiles, "CHOOSE"));
                });
                Ui.OnDialog<MessageForm>(message =>
                {
                    Assert.Equal("Load profile?", message.MessageText);
                    Ui.Click(Ui.Button(message, "YES"));
                });
                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "BACK TO GAME")));
                openMenu(form);

                Profile chosen = ProfilesContainer.Instance.CurrentProfile;
                Assert.NotEqual(current, chosen.Id);
                Assert.Equal("Zosia", chosen.Name);
                // The chosen profile's Settings object itself becomes the game's settings, not a
                // copy of it.
                Assert.Same(chosen.Settings, Utils.Settings);
                // The saved XML records the chosen profile by its Id in CurrentID and lists the
                // profile's name.
                XElement saved = XDocument.Load("Settings.xml").Root;
                Assert.Equal(chosen.Id.ToString(), saved.Element("CurrentID").Value);
                Assert.Contains(saved.Descendants("Name"), n => n.Value == "Zosia");
            });
        }

        [Fact]
        public void TheCurrentProfileCannotBeDeletedAndAnotherOneIsAfterAsking()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame();
                // A second profile is added straight to the container, so that there is one that
                // can be deleted.
                Profile other = new Profile();
                other.Name = "Other";
                ProfilesContainer.Instance.AddProfile(other);
                fromMenu(form, "PROFILES");
                Ui.OnDialog<ProfilesForm>(profiles =>
                {
                    // With nothing else picked, DELETE targets the current profile and is refused
                    // with a message.
                    Ui.Click(Ui.Button(profiles, "DELETE"));
                });
                Ui.OnDialog<MessageForm>(message =>
                {
                    Assert.Equal("You can't delete current profile!", message.MessageText);
                    Ui.Click(Ui.Button(message, "OK"));
                });
                // Each time a message closes, the profiles dialog shows again and needs a new
                // answer.
                Ui.OnDialog<ProfilesForm>(profiles =>
                {
                    // Clicking Other's label selects that profile; deleting it then asks for
                    // confirmation.
                    Ui.Click(Ui.Descendants(profiles).OfType<Label>().Single(l => l.Text == "Other"));
                    Ui.Click(Ui.Button(profiles, "DELETE"));
                });
                Ui.OnDialog<MessageForm>(message =>
                {
                    Assert.Equal("Are you sure?", message.MessageText);
                    Ui.Click(Ui.Button(message, "YES"));
                });
                Ui.OnDialog<ProfilesForm>(profiles =>
                {
                    Assert.DoesNotContain(Ui.Descendants(profiles).OfType<Label>(), l => l.Text == "Other");
                    Ui.Click(Ui.Button(profiles, "CLOSE"));
                });
                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "BACK TO GAME")));
                openMenu(form);

                // The container no longer holds Other and still has a current profile.
                Assert.DoesNotContain(ProfilesContainer.Instance.ProfilesTable, p => p.Id == other.Id);
                Assert.NotNull(ProfilesContainer.Instance.CurrentProfile);
            });
        }

        [Fact]
        public void HighScoresShowTheTableOfTheGameInPlayAndRulesTheRules()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame(4, 5);
                fromMenu(form, "HIGHSCORES");
                Ui.OnDialog<HighScoresForm>(scores =>
                {
                    // The table shown belongs to the game in play: dimension 4 reads as 4 * 4 =
                    // 16, with level 5.
                    Assert.Equal("Dimension: 16, Level: 5", Ui.Find<Label>(scores, "_uiLevelAndSizeLabel").Text);
                    // The table's background panel holds exactly 33 controls.
                    Assert.Equal(3 * 11, Ui.Field<Panel>(scores, "_uiTableBackgroundPanel").Controls.Count);
                    Ui.Click(Ui.Button(scores, "CLOSE"));
                });
                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "RULES")));
                Ui.OnDialog<RulesForm>(rules =>
                {
                    Assert.Equal(TxtFactory.Inst.RulesDescription, Ui.Field<Label>(rules, "_uiTextLabel").Text);
                    Ui.Click(Ui.Button(rules, "CLOSE"));
                });
                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "BACK TO GAME")));
                openMenu(form);
                // After the return from the menu, the game panel's timer runs again.
                Assert.True(form.GamePanel.Timer.Enabled);
            });
        }

        [Fact]
        public void BossHidesTheGameToTheTrayUntilTheIconIsClicked()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.StartGame();
                // The 300 ms pump lets pending messages run before the form and the tray icon are
                // checked.
                fromMenu(form, "BOSS");
                openMenu(form);
                Ui.Pump(300);
                NotifyIcon icon = Ui.Field<NotifyIcon>(form, "_notifyIcon");
                Assert.False(form.Visible);
                Assert.True(icon.Visible);

                // Clicking the tray icon shows the form again and hides the icon.
                Ui.Invoke(icon, "OnClick", EventArgs.Empty);
                Assert.True(form.Visible);
                Assert.False(icon.Visible);
                // the game takes input again
                Assert.True(Ui.Find<SudokuButton>(form.GamePanel, "_uiMenuButton").Enabled);
            });
        }

        [Fact]
        public void ExitAsksAndClosesTheGame()
        {
            // the game ends its own process, so it runs in another one (Mono's C# shell),
            // in an AppDomain with the tests' binding redirects
            string folder = Path.GetDirectoryName(typeof(MenuTests).Assembly.Location);
            // The shell evaluates one expression. It creates an AppDomain based in the current
            // folder, using the tests' config file, and runs ExitJob.Run there.
            ProcessStartInfo start = new ProcessStartInfo("csharp", "-r:Sudoku.Tests.dll -e 'System.AppDomain.CreateDomain(\"game\", null,"
                + " new System.AppDomainSetup { ApplicationBase = System.Environment.CurrentDirectory, ConfigurationFile = \"Sudoku.Tests.dll.config\" })"
                + ".DoCallBack(Sudoku.Tests.ExitJob.Run);'");
            start.WorkingDirectory = folder;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process game = Process.Start(start))
            {
                // Waits up to a minute. A game that never exits is killed so this process is not
                // left waiting, and the assertion then fails.
                bool closed = game.WaitForExit(60000);
                if (!closed)
                    game.Kill();
                Assert.True(closed);
                // The job's console lines tell what the game asked and whether the form was still
                // visible afterwards.
                string output = game.StandardOutput.ReadToEnd();
                Assert.Contains("asked: Exit to Windows?", output);
                Assert.DoesNotContain("still running", output);
            }
        }
    }

    /// <summary>
    /// The EXIT job, run in a process of its own.
    /// </summary>
    public static class ExitJob
    {
        /// <summary>
        /// Queues EXIT on the menu and YES on the confirmation, printing the question so the parent
        /// process can check it. The Shown handler clicks the menu button once the form is up,
        /// inside Application.Run's loop. If the game ends the process on YES, nothing after
        /// Application.Run executes. If Run instead returns with the form still visible, "still
        /// running" is written.
        /// </summary>
        public static void Run()
        {
            Ui.Run(() =>
            {
                MainForm form = new MainForm();
                Ui.OnDialog<MenuForm>(menu => Ui.Click(Ui.Button(menu, "EXIT")));
                Ui.OnDialog<MessageForm>(message =>
                {
                    Console.WriteLine("asked: " + message.MessageText);
                    Ui.Click(Ui.Button(message, "YES"));
                });
                form.Shown += delegate { Ui.Click(Ui.Find<SudokuButton>(form.GamePanel, "_uiMenuButton")); };
                Application.Run(form);
                if (form.Visible)
                    Console.WriteLine("still running");
            });
        }
    }
}
