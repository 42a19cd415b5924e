/*
 * Starts one instance of the program for the "Program" collection and gives tests ways into it.
 * The constructor rebuilds plugins/, config/, installs/ and scripts/ beside the test host from the
 * repository's build folder. It then runs FlexivertMain on a background STA thread and blocks
 * until the window handle exists and ApplicationCore has its toolbar manager and settings. Calls
 * into program objects go through Ui, which uses Invoke on that thread. Dialogs are answered by a
 * watcher thread that posts checks with BeginInvoke. Field and Call reach private members by name,
 * and Dispose deletes the folders and the copied updater.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AIMS.Libraries.Forms.Docking;
using Flexivert.UI;
using Xunit;

namespace Flexivert.Tests
{
    /// <summary>
    /// Starts the program once, as Program does, on a UI thread of its own. The program's folders
    /// are laid out beside the test host, since that is the executable it finds; RegularGraph waits
    /// in installs/ and "Check for updates" is on, so the start runs both.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        internal FlexivertMain Main;
        /// <summary>
        /// The folder of the running executable, which is the test host. The program finds its
        /// folders here.
        /// </summary>
        internal readonly string Dir = Path.GetDirectoryName(Application.ExecutablePath);
        internal readonly string Build;
        static readonly string[] Folders = { "plugins", "config", "installs", "scripts" };

        public ProgramFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs parent folders until one holds Flexivert.slnx. TrimEnd('/') stops
            // GetDirectoryName from returning the same folder for a path that ends in a separator.
            // With no such ancestor, root turns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "Flexivert.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            Build = Path.Combine(root, "build");
            foreach (string f in Folders)
            {
                // Each folder is deleted and made again, so a run starts without files left by an
                // earlier one.
                if (Directory.Exists(Path.Combine(Dir, f)))
                    Directory.Delete(Path.Combine(Dir, f), true);
                Directory.CreateDirectory(Path.Combine(Dir, f));
            }
            foreach (string dll in Directory.GetFiles(Path.Combine(Build, "plugins")))
            {
                // Only RegularGraph.dll goes into installs/, renamed to .fvp. Every other plug-in
                // goes straight into plugins/.
                bool later = Path.GetFileName(dll) == "RegularGraph.dll";
                File.Copy(dll, Path.Combine(Dir, later ? "installs/RegularGraph.fvp" : "plugins/" + Path.GetFileName(dll)));
            }
            File.Copy(Path.Combine(Build, "config/toolbars.xml"), Path.Combine(Dir, "config/toolbars.xml"));
            // FVUpdate.exe sits in Dir itself rather than in a recreated folder, so this copy must
            // overwrite.
            File.Copy(Path.Combine(Build, "FVUpdate.exe"), Path.Combine(Dir, "FVUpdate.exe"), true);
            File.WriteAllText(Path.Combine(Dir, "config/settings.xml"), "<settings><CheckForUpdates>True</CheckForUpdates></settings>");

            Thread ui = new Thread(delegate ()
            {
                // Main is assigned on the UI thread. The exception handler is attached before Run,
                // so handler exceptions reach Program.ShowException.
                Main = new FlexivertMain();
                Application.ThreadException += Program.ShowException;
                Application.Run(Main);
            });
            // Windows Forms needs an STA thread. IsBackground keeps the thread from holding the
            // test process open.
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // Ui is only tried once the handle exists, since Invoke needs it. The &&
            // short-circuits that check.
            WaitFor(() => Main != null && Main.IsHandleCreated && Ui(() => ApplicationCore.ToolbarManager != null && ApplicationCore.Settings != null));
        }

        public void Dispose()
        {
            foreach (string f in Folders)
                Directory.Delete(Path.Combine(Dir, f), true);
            File.Delete(Path.Combine(Dir, "FVUpdate.exe"));
        }

        internal T Ui<T>(Func<T> f)
        {
            // Invoke blocks until f has run on the UI thread, and an exception thrown there, such
            // as a failed Assert, comes back to the caller.
            return (T)Main.Invoke(f);
        }

        internal void Ui(Action a)
        {
            Main.Invoke(a);
        }

        internal static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            // Polls every 50 ms. The assert fails with "timed out" once seconds have passed
            // without the condition turning true.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Answers the next modal dialog that answer takes (returns true for) on the UI thread, so
        /// a call that shows it returns.
        /// </summary>
        internal void OnDialog(Func<Form, bool> answer)
        {
            bool done = false;
            // Each poll posts its check with BeginInvoke, so the watcher never blocks while a
            // modal dialog's message loop runs. The first visible modal form other than Main is
            // offered to answer. After a true answer, or after 30 seconds, the polls stop.
            Thread watcher = new Thread(delegate ()
            {
                DateTime end = DateTime.Now.AddSeconds(30);
                while (!done && DateTime.Now < end)
                {
                    Thread.Sleep(100);
                    Main.BeginInvoke(new Action(delegate
                    {
                        Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f != Main && f.Visible);
                        if (!done && dlg != null && answer(dlg))
                            done = true;
                    }));
                }
            });
            watcher.IsBackground = true;
            watcher.Start();
        }

        /// <summary>
        /// Answers the next modal dialog with result; the function returned gives the dialog's
        /// title once it has been answered.
        /// </summary>
        internal Func<string> AnswerDialog(DialogResult result)
        {
            // title stays null until the dialog is answered. Setting DialogResult closes the modal
            // form.
            string title = null;
            OnDialog(f =>
            {
                title = f.Text;
                f.DialogResult = result;
                return true;
            });
            return () => title;
        }

        internal static T Field<T>(object o, string name)
        {
            // Only instance fields are searched. A missing name makes GetField return null, and
            // GetValue then throws.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        internal static object Call(object o, string name, params object[] args)
        {
            // A Type argument selects its static methods, and Invoke then gets a null target.
            // Otherwise the object's own type is searched.
            Type t = o as Type ?? o.GetType();
            // The method is chosen by name, parameter count and argument compatibility, and a null
            // argument fits any parameter. First throws when nothing matches.
            MethodInfo m = t.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .First(x => x.Name == name && x.GetParameters().Length == args.Length &&
                    x.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
            return m.Invoke(o is Type ? null : o, args);
        }

        internal DockContainer Dock
        {
            // The docking container is reached through the private field dockCode.
            get { return Field<DockContainer>(Main, "dockCode"); }
        }

        /// <summary>
        /// A new empty graph document, the active one.
        /// </summary>
        internal GraphForm NewGraph(GraphTypes type)
        {
            return Ui(() =>
            {
                // CreateGraph leaves the new document active, so ActiveDocument is that document.
                Main.CreateGraph(type);
                return (GraphForm)Dock.ActiveDocument;
            });
        }

        internal void CloseGraph(GraphForm gf)
        {
            Ui(() =>
            {
                // Marking the document saved first means Close asks no question.
                gf.SetSaved(true);
                gf.Close();
            });
        }

        /// <summary>
        /// Waits for the algorithm running in the document, and for what it posts when it ends.
        /// </summary>
        internal void WaitForAlgorithm(GraphForm gf)
        {
            WaitFor(() =>
            {
                Thread worker = Field<Thread>(gf, "worker");
                // A null worker means no algorithm was started.
                return worker == null || !worker.IsAlive;
            });
            // The empty Invoke returns only after the UI thread has handled the messages posted
            // before it, such as an algorithm's final updates.
            Ui(() => { });
        }

        internal static void Mouse(Control c, string what, float x, float y)
        {
            // Calls the protected OnMouseDown, OnMouseMove or OnMouseUp with a left-button event.
            // The event has one click, coordinates truncated to int and no wheel delta.
            Call(c, "OnMouse" + what, new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0));
        }

        internal static Control Canvas(GraphForm gf)
        {
            // The canvas is taken as the first Panel among the form's direct children.
            return gf.Controls.Cast<Control>().First(c => c is Panel);
        }
    }

    /// <summary>
    /// Binds the name "Program" to one ProgramFixture. Every class in the collection gets that
    /// instance, and it is disposed after all of them have run.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
