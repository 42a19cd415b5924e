// Stand-in for FVUpdate.exe, the updater that the start runs and waits for when "Check for
// updates" is on. No update server can be had, so it says so, through the main instance's
// satellite channel where that can be had (the splash screen shows it), else on its console, and
// exits.
using System;
using System.Runtime.CompilerServices;
using Flexivert.Runtime;

namespace FVUpdate
{
    static class Program
    {
        const string Message = "No update server can be reached; Flexivert is not updated.";

        static void Main()
        {
            try
            {
                if (TellMainInstance())
                    return;
            }
            catch (Exception)
            {
                // Started by a path Mono maps (MONO_IOMAP), it may not find the API library
                // beside it: the console still gets the message.
            }
            Console.WriteLine(Message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool TellMainInstance()
        {
            FlexivertObject main = FlexivertIpc.RegisterAsSatellite();
            if (main == null || !main.CanUpdate)
                return false;
            main.SetLoadingMessage(Message);
            return true;
        }
    }
}
