/*
 * Runs every test body on one long-lived STA thread, shows MainForm on it and reads or calls the
 * form's private members by reflection. Run queues a body on the collection that the thread
 * drains, waits for the body to finish and rethrows its failure on the caller. The constructor
 * shows the form and can open an archive. Pump lets queued window messages run after each step,
 * and Dispose closes the form.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace PSTViewer.Tests
{
    /// <summary>
    /// Starts MainForm as Program.Main does and reaches its parts through its fields.
    /// </summary>
    sealed class Viewer : IDisposable
    {
        /// <summary>
        /// Only instance members match, so Field and Call cannot reach static ones.
        /// </summary>
        internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.pst");

        public readonly MainForm Form = new MainForm();

        public Viewer(string archive = null)
        {
            Form.Show();
            Pump();
            if (archive != null)
            {
                Open(archive);
            }
        }

        /// <summary>
        /// The PST object is fetched again on each access rather than being cached.
        /// </summary>
        public object PST => Field(Form, "PST");
        public MailTree MailTree => (MailTree)Field(PST, "mailTreeView");

        public void Open(string archive)
        {
            PST.GetType().GetMethod("Open").Invoke(PST, new object[] { archive });
            Pump();
        }

        public T Get<T>(string name) => (T)Field(Form, name);

        /// <summary>The rows that a SuperList control shows.</summary>
        public ListView Rows(string listControl) => (ListView)Get<Control>(listControl).Controls[0];

        /// <summary>Clicks a button of the navigation pane.</summary>
        public void Navigate(string caption)
        {
            // The search is depth first and stops at the first Button whose text equals the
            // caption.
            Call(Find(Get<Control>("outlookNavigatePane"), caption), "OnClick", EventArgs.Empty);
            Pump();
        }

        /// <summary>
        /// The static initializer starts the UI thread once, the first time Viewer is used in the
        /// test process.
        /// </summary>
        static readonly BlockingCollection<Action> work = StartUiThread();

        /// <summary>
        /// Runs a test's body on the one thread that owns every window: Mono's X11 driver hangs when
        /// windows are made and pumped on changing threads.
        /// </summary>
        public static void Run(Action body)
        {
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        body();
                    }
                    catch (Exception e)
                    {
                        // Reflective calls wrap exceptions in TargetInvocationException, so the
                        // inner exception is captured instead. Capture keeps its original stack
                        // trace.
                        failure = ExceptionDispatchInfo.Capture(e is System.Reflection.TargetInvocationException ? e.InnerException : e);
                    }
                    // done is set after the catch, so the waiting caller is released even when the
                    // body throws.
                    done.Set();
                });
                done.Wait();
            }
            // The captured failure is rethrown on the test runner's thread, where the test
            // framework can report it.
            failure?.Throw();
        }

        static BlockingCollection<Action> StartUiThread()
        {
            BlockingCollection<Action> queue = new BlockingCollection<Action>();
            Thread ui = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    action();
                }
            });
            // As a background thread, it does not keep the process alive once the tests end.
            ui.IsBackground = true;
            // The apartment state must be set before Start. Windows Forms expects an STA thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            return queue;
        }

        public static object Field(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);

        public static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);

        public static void Pump()
        {
            // Twenty rounds with 5 ms sleeps give queued messages about 100 ms to run.
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        static Button Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                // A control that is not a matching button is searched through its own children.
                Button found = c as Button != null && c.Text == text ? (Button)c : Find(c, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void Dispose()
        {
            Form.Dispose();
            // Pumping after Dispose lets the messages raised by closing the window run before the
            // next test starts.
            Pump();
        }
    }
}
