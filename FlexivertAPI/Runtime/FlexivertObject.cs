/*
 * Lets other processes hand command lines to this one through a remoted object. All state is
 * static, so the instance that remoting serves writes to the same stack the host drains with
 * HasData and Next. Core must be set before SetLoadingMessage or CanUpdate is used.
 */
using System;
using System.Collections.Generic;

namespace Flexivert.Runtime
{
    public class FlexivertObject : MarshalByRefObject
    {
        public static Stack<string> stkCmd = new Stack<string>();
        private static IApplicationCore core = null;

        public static IApplicationCore Core
        {
            get { return FlexivertObject.core; }
            // Once core holds a non-null value, later assignments are ignored.
            set
            {
                if (FlexivertObject.core == null)
                    FlexivertObject.core = value;
            }
        }

        public static bool HasData
        {
            get
            {
                return stkCmd.Count > 0;
            }
        }

        /// <summary>
        /// Pops the most recently pushed command first and throws when the stack is empty, so check
        /// HasData first.
        /// </summary>
        public static string Next()
        {
            return stkCmd.Pop();
        }

        public void ProcessCommandLine(string cmd)
        {
            stkCmd.Push(cmd);
        }

        public void SetLoadingMessage(string msg)
        {
            core.SetLoadingMessage(msg);
        }

        public bool CanUpdate
        {
            get
            {
                return core.CanUpdate;
            }
        }
    }
}
