using System;
using System.Threading;
using System.Windows.Forms;
using Flexivert.Runtime;

namespace Flexivert
{
    static class Program
    {
        /// <summary>
        /// The first launch becomes the main instance; a later one hands its command line to it
        /// and ends. Mono's remoting channel is not securable, so there both registrations fail and
        /// the process runs as the main instance.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool main;
            try
            {
                main = FlexivertIpc.RegisterAsMain();
            }
            catch (Exception)
            {
                main = true;
            }
            if (!main)
            {
                FlexivertObject obj = FlexivertIpc.RegisterAsSatellite();
                if (obj != null)
                {
                    obj.ProcessCommandLine(Environment.CommandLine);
                    return;
                }
            }
            Application.EnableVisualStyles();
            Application.ThreadException += ShowException;
            Application.Run(new FlexivertMain());
            // A start refused for missing plug-ins has no toolbars and no settings of its own to save.
            if (ApplicationCore.ToolbarManager != null)
                ApplicationCore.SaveSettings();
        }

        /// <summary>
        /// What .NET does by default with an exception that a handler of the window raises (Mono
        /// would end the program): it is shown in ThreadExceptionDialog, and the program ends only
        /// when the user quits there.
        /// </summary>
        internal static void ShowException(object sender, ThreadExceptionEventArgs e)
        {
            using (ThreadExceptionDialog dlg = new ThreadExceptionDialog(e.Exception))
            {
                // Mono's dialog ends the program itself when Abort is clicked; .NET's only answers Abort.
                if (dlg.ShowDialog() == DialogResult.Abort && Type.GetType("Mono.Runtime") == null)
                {
                    Application.Exit();
                }
            }
        }
    }
}
