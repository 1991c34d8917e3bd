/*
 * Runs the form tests one at a time against the program's shared static state: the assembly
 * attribute turns off parallel runs, because GlobalSettings, the mainFrm hub counters and
 * Window.FavsWindow are shared. Each test's constructor resets that state and deletes the saved
 * settings before building a main window with Program.Start, and Dispose closes it again. The
 * helpers reach private fields and methods by reflection and pump the message loop while they
 * wait.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using QDC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QDC.Tests
{
    // Drives the program's forms from a test: a fresh main window, private members, a pumped wait.
    public abstract class Gui : IDisposable
    {
        protected const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        protected mainFrm Main;

        protected Gui()
        {
            string settings = Path.Combine(Application.StartupPath, "Settings");
            if (Directory.Exists(settings))
                Directory.Delete(settings, true);
            GlobalSettings.DefaultUsername = "tester";
            GlobalSettings.AlternateUsername = "tester2";
            GlobalSettings.MainWindowMaximize = false;
            GlobalSettings.HubWindowMaximize = false;
            GlobalSettings.HublistAddressList.Clear();
            GlobalSettings.Favorites.Clear();
            // These counters are static, so unless they are zeroed they keep the previous test's
            // hubs.
            mainFrm.hubcountuser = mainFrm.hubcountreg = mainFrm.hubcountop = 0;
            Window.FavsWindow = null;
            Main = Program.Start();
        }

        public virtual void Dispose()
        {
            foreach (Form child in Main.MdiChildren)
                child.Close();
            Main.Close();
            Main.Dispose();
            // Lets the messages queued by the closing forms run before the next test starts.
            Application.DoEvents();
        }

        protected static T Get<T>(object o, string name)
        {
            // For a name with no such field, GetField returns null and GetValue then throws
            // NullReferenceException.
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        protected static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        protected static void Raise(Control control, string handler, EventArgs e)
        {
            // The method is looked up on Control, but Invoke dispatches virtually, so an override
            // in the control's own class runs.
            typeof(Control).GetMethod(handler, Any).Invoke(control, new object[] { e });
        }

        // types a line into a box and presses Enter
        protected static void Enter(Control box, string text)
        {
            box.Text = text;
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        protected static void WaitFor(Func<bool> done)
        {
            // Pumping messages between checks lets work posted to the UI thread run; after 15
            // seconds the assert fails the test.
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // runs the action while closing the modal message box it opens; returns the box's text
        protected static string Dismissed(Action action)
        {
            string text = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            // The timer ticks on the UI thread inside the modal box's own message loop; if no
            // modal form opens, text stays null.
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    text = f.Text;
                    f.Close();
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return text;
        }

        protected static T Child<T>(mainFrm main) where T : Form
        {
            return main.MdiChildren.OfType<T>().LastOrDefault();
        }

        protected static string Stubs([CallerFilePath] string here = "")
        {
            // CallerFilePath gives this file's compile-time path, so from tests/QDC.Tests two
            // levels up reach the folder that holds stubs.
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs");
        }
    }
}
