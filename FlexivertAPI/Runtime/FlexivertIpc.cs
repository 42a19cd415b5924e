using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;

namespace Flexivert.Runtime
{
    public class FlexivertIpc
    {
        /// <summary>
        /// Returns true when this process becomes the main instance; false means the channel could
        /// not be registered, so another process presumably owns the port.
        /// </summary>
        public static bool RegisterAsMain()
        {
            IDictionary props = new Hashtable();
            // The satellite URI below must use this same port name and object URI, or later
            // launches cannot reach the main instance.
            props["portName"] = "localhost:3748";
            // Only processes of the user running this instance may connect.
            props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
            IpcChannel channel = null;
            try
            {
                // Making the channel throws when another process owns the port.
                channel = new IpcChannel(props, null, null);
                // Register the channel with ChannelServices
                // so that remoting knows about it.
                ChannelServices.RegisterChannel(channel, true);

                // Register the service that was defined to provide the
                // default lifetime and object URI.
                RemotingConfiguration.RegisterWellKnownServiceType(
                    typeof(FlexivertObject), "Flexivert_3748",
                    WellKnownObjectMode.Singleton);

                return true;
            }
            catch
            {
                // Unregistering a channel that was registered lets this process go on as a
                // satellite without a stray channel.
                if (Array.IndexOf(ChannelServices.RegisteredChannels, channel) >= 0)
                    ChannelServices.UnregisterChannel(channel);
                return false;
            }
            
        }

        /// <summary>
        /// Returns a proxy to the main instance's object, or null when none could be reached.
        /// </summary>
        public static FlexivertObject RegisterAsSatellite()
        {
            // Client-side channel with no port name; it only calls out to the main instance.
            IpcChannel channel = new IpcChannel();
            try
            {
                // Register the channel with ChannelServices
                // so that remoting knows about it.
                ChannelServices.RegisterChannel(channel, true);

                // GetObject builds a proxy without contacting the server, so a missing main
                // instance shows up on the first remote call.
                FlexivertObject objService =
                      (FlexivertObject)Activator.GetObject(typeof(FlexivertObject),
                        "ipc://localhost:3748/Flexivert_3748");

                // Calling Equals goes through the proxy, which makes the first remote call here,
                // so an unreachable main instance is caught below.
                if (!objService.Equals(null))
                    return objService;
                else
                    return null;
            }
            catch
            {
                if (Array.IndexOf(ChannelServices.RegisteredChannels, channel) >= 0)
                    ChannelServices.UnregisterChannel(channel);
                return null;
            }
        }
    }
}
