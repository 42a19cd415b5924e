using System;

namespace Flexivert.Runtime
{
    /// <summary>
    /// provides function for the app to react
    /// to outside services (for example scripts)
    /// </summary>
    public interface IApplicationCore
    {
        /// <summary>
        /// May be called from a satellite process through the remoting object.
        /// </summary>
        void SetLoadingMessage(String s);
        bool CanUpdate { get;}
    }
}
