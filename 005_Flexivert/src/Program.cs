using System;
using System.Windows.Forms;
using Flexivert.Runtime;

namespace Flexivert
{
    static class Program
    {
        /// <summary>
        /// The first launch becomes the main instance; a later one hands its command line to it
        /// and ends. Mono's remoting channel is not securable, so registering throws there and the
        /// process runs as the main instance.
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
            Application.Run(new FlexivertMain());
            ApplicationCore.SaveSettings();
        }
    }
}
