/*
 * Runs one copy of the game for a network test inside an AppDomain of its own, so Utils, Ui's
 * dialog queue and the other statics are separate for each copy. InNewDomain creates the domain,
 * builds the Player there and calls Start, which runs the main form's message loop on a dedicated
 * STA thread. Player is a MarshalByRefObject, so the test's calls go through a proxy into that
 * domain. Each member then goes through on, which runs the work on the form's thread and waits for
 * the result. Stop closes the form before unloading the domain.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Sudoku.Model;
using Sudoku.Model.Multiplayer;
using Sudoku.View;
using Xunit;

namespace Sudoku.Tests
{
    /// <summary>
    /// One copy of the program, on a UI thread of its own; another copy runs in an AppDomain of its own,
    /// with its own Utils. Its player acts through the program's forms as a person would.
    /// </summary>
    public class Player : MarshalByRefObject
    {
        private MainForm _form;
        private MultiplayerForm _multiplayer;
        private AppDomain _domain;

        public static Player InNewDomain(string name)
        {
            // The new domain copies this domain's setup, so it loads the same assemblies and
            // configuration.
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            Player player = (Player)domain.CreateInstanceAndUnwrap(typeof(Player).Assembly.FullName, typeof(Player).FullName);
            player.Start(name);
            // The domain is kept on the Player so that Stop can unload it after closing the copy.
            player._domain = domain;
            return player;
        }

        public void Start(string name)
        {
            // Touching Ui runs its static constructor in this domain, which switches to a fresh
            // current folder before the game reads or writes its files.
            Ui.InTestFolder();
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                Utils.Settings.PlayerName = name;
                Utils.Settings.Size = 3;
                _form = new MainForm();
                // The answering timer is created on this thread so that its ticks arrive through
                // this thread's message loop.
                Ui.StartAnswering();
                _form.Shown += delegate { shown.Set(); };
                Application.Run(_form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            // Being a background thread, it does not keep the process alive if a copy is never
            // closed.
            thread.IsBackground = true;
            thread.Start();
            // Waits up to 30 s for the form to show, so that later calls can Invoke on it.
            Assert.True(shown.WaitOne(30000));
        }

        /// <summary>Closes the copy, and unloads its AppDomain.</summary>
        public static void Stop(Player player)
        {
            // The domain is read first, because the Player object lives in that domain and is gone
            // once the domain unloads.
            AppDomain domain = player._domain;
            player.close();
            if (domain != null)
                AppDomain.Unload(domain);
        }

        private void close()
        {
            // The demo timer is stopped before the form closes, so it does not fire on a closing
            // form.
            on(() => { _form.DemoTimer.Stop(); _form.Close(); return null; });
        }

        private object on(Func<object> action)
        {
            // Control.Invoke runs the delegate on the form's UI thread and blocks until it
            // returns. Any failure that a dialog answer recorded in this copy is then raised here,
            // on the caller's side.
            object result = _form.Invoke(action);
            if (Ui.Failure != null)
                throw new Exception("a dialog's answer failed", Ui.Failure);
            return result;
        }

        private T inSettings<T>() where T : Control
        {
            // Finds the one control of type T anywhere under the multiplayer form, which is the
            // server or the client settings panel.
            return Ui.Descendants(_multiplayer).OfType<T>().Single();
        }

        /// <summary>MultiplayerForm as MenuForm opens it, on Server or on Client.</summary>
        public void OpenMultiplayer(bool host)
        {
            on(() =>
            {
                _multiplayer = new MultiplayerForm();
                // The form is shown modeless, with the main form as owner, so the call returns at
                // once. The host leaves the mode radio buttons as they are.
                _multiplayer.Show(_form);
                if (!host)
                    Ui.All<RadioButton>(_multiplayer).Single(r => r.Text == "Client").Checked = true;
                return null;
            });
        }

        public void Click(string button)
        {
            // Buttons are looked for on the multiplayer form while it is open, and on the main
            // form once it has closed or if it was never opened.
            on(() => { Ui.Click(Ui.Button(_multiplayer != null && !_multiplayer.IsDisposed ? (Control)_multiplayer : _form, button)); return null; });
        }

        public void Connect(string server)
        {
            on(() => { Ui.Field<TextBox>(inSettings<ClientSettingsForm>(), "_uiServerNameTextBox").Text = server; return null; });
            Click("CONNECT");
        }

        /// <summary>Connects to the server chosen in the list of servers found, with another address left in the text box.</summary>
        public void ConnectFound(string server)
        {
            on(() =>
            {
                ClientSettingsForm settings = inSettings<ClientSettingsForm>();
                // An unresolvable name in the text box shows that the connection uses the chosen
                // list entry.
                Ui.Field<TextBox>(settings, "_uiServerNameTextBox").Text = "nohost.invalid";
                Ui.Field<RadioButton>(settings, "_uiAutoSerwerRadioButton").Checked = true;
                ComboBox found = Ui.Field<ComboBox>(settings, "_uiServersComboBox");
                found.Items.Add(server);
                found.SelectedIndex = 0;
                return null;
            });
            Click("CONNECT");
        }

        /// <summary>Another player on the host's machine, who joins the host's server.</summary>
        public bool Subscribe(string name)
        {
            // Runs in whichever domain the call is made in; through the host's proxy, that is the
            // host's domain. Returns true unless the server marked the subscription as wrong.
            Client client = new Client("localhost", true, name);
            client.NewClientSubscribed += delegate { };
            client.Subscribe();
            return !client.IsWrongSubscribed;
        }

        public string[] Players
        {
            get
            {
                // Reads the four slot labels, _uiPlayer1label to _uiPlayer4label, in order.
                return (string[])on(() => Enumerable.Range(1, 4)
                    .Select(i => Ui.Field<Label>(inSettings<ServerSettingsForm>(), "_uiPlayer" + i + "label").Text).ToArray());
            }
        }

        public string Console
        {
            get { return (string)on(() => Ui.Field<TextBox>(inSettings<ClientSettingsForm>(), "_uiConsoleTextBox").Text); }
        }

        public bool InGame
        {
            // A copy is in a game once multiplayer mode is on, the chat control exists and the
            // multiplayer form has been disposed.
            get { return (bool)on(() => Utils.IsMultiplayerMode && _form.GamePanel.ChatControl != null && _multiplayer.IsDisposed); }
        }

        public bool Single
        {
            get { return (bool)on(() => !Utils.IsMultiplayerMode && Utils.Client == null && _form.GamePanel.ChatControl == null); }
        }

        public string Turn
        {
            // Null while no turn has been assigned.
            get { return (string)on(() => Utils.Client.ClientTurn == null ? null : Utils.Client.ClientTurn.Name); }
        }

        /// <summary>The turn as the message on the board shows it.</summary>
        public string Message
        {
            get { return (string)on(() => Ui.Field<Label>(Ui.Field<MessagesControl>(_form.GamePanel, "_messagesControl"), "_uiMessageLabel").Text); }
        }

        public string Board
        {
            // Joins the numbers in row-major order with commas, so boards compare as strings; a 9
            // by 9 board gives 81 values.
            get { return (string)on(() => string.Join(",", _form.Sudoku.ActualVersion.Cast<int>())); }
        }

        public int Scores
        {
            get { return (int)on(() => _form.Sudoku.Scores); }
        }

        /// <summary>The other players' scores in the table on the board.</summary>
        public string ScoresTable
        {
            get
            {
                return (string)on(() => string.Join(",", Ui.Field<Label[]>(_form.GamePanel, "_uiPlayersScoresLabels")
                    .Where(l => l != null).Select(l => l.Text)));
            }
        }

        public string Chat
        {
            get { return (string)on(() => Ui.Field<TextBox>(_form.GamePanel.ChatControl, "_uiChatTextBox").Text); }
        }

        public Point FreeCell()
        {
            return (Point)on(() =>
            {
                SudokuEngine sudoku = _form.Sudoku;
                // Finds the first empty cell in row-major order. On a 9 by 9 board, index c = 12
                // gives row 12 / 9 = 1 and column 12 % 9 = 3.
                int i = Enumerable.Range(0, sudoku.Length * sudoku.Length).First(c => sudoku.ActualVersion[c / sudoku.Length, c % sudoku.Length] == 0);
                return new Point(i / sudoku.Length, i % sudoku.Length);
            });
        }

        /// <summary>Places the cell's number through the digit menu; tells whether it stands there.</summary>
        public bool Place(Point cell)
        {
            return (bool)on(() =>
            {
                SudokuEngine sudoku = _form.Sudoku;
                // The number that the generated table holds for the cell is queued as the answer
                // to the digit menu, which a right-button mouse-up at the cell's centre opens.
                int number = sudoku.GeneratedGameTable[cell.X, cell.Y];
                Ui.OnDialog<SudokuContextMenu>(menu => Ui.Click(Ui.All<Piece>(menu).Single(p => p.Number == number)));
                Ui.Mouse(Ui.Field<GameSudokuTable>(_form.GamePanel, "_gameSudokuTable"), "OnMouseUp", MouseButtons.Right,
                    Ui.Cell(_form.GamePanel, cell.X, cell.Y));
                // True only when the cell then holds that number; a refused move leaves the cell
                // unchanged.
                return sudoku.ActualVersion[cell.X, cell.Y] == number;
            });
        }

        public void Say(string text)
        {
            on(() =>
            {
                TextBox enter = Ui.Field<TextBox>(_form.GamePanel.ChatControl, "_uiEnterTextTextBox");
                enter.Text = text;
                // Enter on key-up sends the typed line.
                Ui.Invoke(enter, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                return null;
            });
        }

        public void Disconnect()
        {
            // The YES answer to the confirmation is queued on the copy's own thread before
            // DISCONNECT is clicked.
            on(() => { Ui.OnDialog<MessageForm>(message => Ui.Click(Ui.Button(message, "YES"))); return null; });
            Click("DISCONNECT");
        }

        /// <summary>Waits, with the UI threads going on, until the condition holds.</summary>
        public static void Eventually(Func<bool> condition, string what)
        {
            // Polls every 50 ms for up to 20 s. Meanwhile the copies' UI threads run freely, and
            // each condition reads their state through on.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "never: " + what);
                Thread.Sleep(50);
            }
        }
    }
}
