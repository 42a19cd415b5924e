// Stand-in for FVUpdate.exe, the updater that the start runs and waits for when "Check for
// updates" is on. No update server can be had, so it says so, through the main instance's
// satellite channel where that can be had (the splash screen shows it), else on its console, and
// exits.
using System;
using Flexivert.Runtime;

namespace FVUpdate
{
    static class Program
    {
        const string Message = "No update server can be reached; Flexivert is not updated.";

        static void Main()
        {
            FlexivertObject main = null;
            try
            {
                main = FlexivertIpc.RegisterAsSatellite();
            }
            catch (Exception)
            {
            }
            if (main != null && main.CanUpdate)
                main.SetLoadingMessage(Message);
            else
                Console.WriteLine(Message);
        }
    }
}
