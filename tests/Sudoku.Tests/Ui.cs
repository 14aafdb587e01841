/*
 * Gives each UI test a fresh STA thread, a private current folder and a queue of answers for the
 * dialogs the game opens. Tests queue answers with OnDialog before the action that opens the
 * dialogs. A WinForms timer started by StartAnswering checks the open forms every 50 ms and hands
 * the first queued answer to the matching form once it shows. Ticks arrive only while a message
 * loop runs, such as a modal dialog's loop or Pump. Run rethrows on the caller's thread the first
 * exception from the test or from any answer, and the reflection helpers reach protected event
 * methods and private fields of the game's controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;
using Sudoku.View;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sudoku.Tests
{
    /// <summary>
    /// Runs a test on a UI thread of its own and answers the dialogs that the game opens modally.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Holds each answer keyed by the exact form type it expects. The queue is static for each
        /// AppDomain, and Run clears it so an earlier test's leftovers cannot reach the next one.
        /// </summary>
        private static readonly Queue<KeyValuePair<Type, Action<Form>>> _dialogs = new Queue<KeyValuePair<Type, Action<Form>>>();
        private static Exception _failure;

        /// <summary>The first failure in an answer to a dialog, if any.</summary>
        public static Exception Failure
        {
            get { return _failure; }
        }

        static Ui()
        {
            // Settings.xml and HighScores.xml are written in the current folder
            string folder = Path.Combine(Path.GetTempPath(), "sudoku-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The current folder is process-wide, so this also changes it for threads that are
            // already running.
            Directory.SetCurrentDirectory(folder);
        }

        /// <summary>Nothing but the static constructor: the tests' own current folder.</summary>
        public static void InTestFolder()
        {
        }

        public static void Run(Action test)
        {
            // Earlier state is cleared so that a previous test's failure or leftover answers
            // cannot affect this one.
            _failure = null;
            _dialogs.Clear();
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = StartAnswering();
                try { test(); }
                catch (Exception e) { _failure = _failure ?? e; }
                timer.Stop();
                if (Utils.MainForm != null && Utils.MainForm.DemoTimer != null)
                    Utils.MainForm.DemoTimer.Stop();
                // Every form left open is disposed so the next test starts with none. The list is
                // copied first because disposing changes OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    form.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A test that hangs for two minutes fails instead of blocking the run.
            Assert.True(thread.Join(120000), "the test's UI thread hangs");
            if (_failure != null)
                throw new Exception("UI test failed", _failure);
            // Every queued answer must have been used; one left over means an expected dialog
            // never showed.
            Assert.Empty(_dialogs);
        }

        /// <summary>Answers the dialogs shown on this thread, in the order queued.</summary>
        public static System.Windows.Forms.Timer StartAnswering()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += answerDialog;
            timer.Start();
            return timer;
        }

        /// <summary>The next dialog of type T that shows is handed to answer.</summary>
        public static void OnDialog<T>(Action<T> answer) where T : Form
        {
            _dialogs.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => answer((T)f)));
        }

        private static void answerDialog(object sender, EventArgs e)
        {
            if (_dialogs.Count == 0)
                return;
            Type type = _dialogs.Peek().Key;
            // Takes the most recently opened visible form of exactly the queued type, not a
            // subclass; a BaseForm must also report IsShowing. If no form qualifies yet, the
            // answer waits for a later tick.
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType() == type && f.Visible
                && (!(f is BaseForm) || ((BaseForm)f).IsShowing));
            if (form == null)
                return;
            Action<Form> answer = _dialogs.Dequeue().Value;
            // run outside the timer's tick, so that a dialog that the answer opens is answered too
            form.BeginInvoke((MethodInvoker)delegate
            {
                try { answer(form); }
                catch (Exception ex)
                {
                    // Closing the failed dialog ends its modal loop, so the test can return and
                    // report the failure instead of hanging.
                    _failure = _failure ?? ex;
                    if (form is BaseForm)
                        ((BaseForm)form).CloseSlow();
                }
            });
        }

        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                // Runs pending messages so that timers, painting and queued answers proceed on
                // this thread.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static bool PumpUntil(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                // Returns false once the timeout has passed, 10 s by default.
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>The game as Main starts it, with the size and level given.</summary>
        public static MainForm StartGame(int size = 3, int level = 3)
        {
            Utils.Settings.Size = size;
            Utils.Settings.Level = level;
            MainForm form = new MainForm();
            form.Show();
            // A short pump lets the shown form process its startup messages.
            Pump(200);
            return form;
        }

        public static void Click(Control control)
        {
            // Calls the protected OnClick through reflection, with no real mouse input.
            Invoke(control, "OnClick", EventArgs.Empty);
        }

        /// <summary>A mouse event at the cursor, which is moved to the point on the screen first.</summary>
        public static void Mouse(Control control, string method, MouseButtons button, Point screen)
        {
            // Moves the real cursor to the point and gives the event the same point in the
            // control's client coordinates, with one click and no wheel delta.
            Cursor.Position = screen;
            Point client = control.PointToClient(screen);
            Invoke(control, method, new MouseEventArgs(button, 1, client.X, client.Y, 0));
        }

        /// <summary>The middle of the board's cell (x, y) on the screen.</summary>
        public static Point Cell(GamePanel panel, int x, int y)
        {
            GameSudokuTable table = Field<GameSudokuTable>(panel, "_gameSudokuTable");
            // Cells are as wide as the first static piece's bitmap, with an 8-pixel margin and a
            // 1-pixel gap. For a side of 40, x = 2 lands at 8 + 2 * 41 + 20 = 110.
            int side = BitmapFactory.Instance.StaticPieces[0].Width;
            return table.PointToScreen(new Point(8 + x * (side + 1) + side / 2, 8 + y * (side + 1) + side / 2));
        }

        public static Point Center(Control control)
        {
            return control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
        }

        public static SudokuButton Button(Control parent, string text)
        {
            // Searches all descendants and throws unless exactly one button has the text.
            return Descendants(parent).OfType<SudokuButton>().Single(b => b.Text == text);
        }

        public static IEnumerable<Control> Descendants(Control parent)
        {
            // Walks depth-first, yielding each control before its children.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        public static void Invoke(object target, string method, params object[] args)
        {
            Type type = target.GetType();
            MethodInfo info = null;
            while (info == null)
            {
                // Using DeclaredOnly while walking up the base types finds the most derived
                // declaration, protected ones included. The name must be declared somewhere in the
                // chain.
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                type = type.BaseType;
            }
            try { info.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Field<T>(object target, string name)
        {
            // Looks only on the runtime type, so a private field declared by a base class is not
            // found.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Who listens to Settings.SkinChanged now.</summary>
        public static object[] SkinListeners()
        {
            // Reads the static private field behind the SkinChanged event. With no handlers it is
            // null, and an empty array is returned.
            Delegate handlers = (Delegate)typeof(Settings).GetField("SkinChanged", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return handlers == null ? new object[0] : handlers.GetInvocationList().Select(d => d.Target).ToArray();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches by control Name through all levels and requires exactly one match.
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static IEnumerable<T> All<T>(Control parent)
        {
            // Returns direct children only, unlike Descendants.
            return parent.Controls.OfType<T>();
        }
    }
}
