/*
 * Declares what the main window and its plug-ins and scripts offer each other. Algorithms get a
 * context to redraw, pause and obtain a graph store. Toolbar actions name a category and act on
 * the application. The application interface creates graphs, runs algorithms, prompts the user,
 * shows the windows named by FlexivertWindows and exposes an output writer. It raises
 * ButtonStateChanged with the flags of ApplicationButtonState. Images hands out toolbar pictures,
 * and the state delegate sits in its own namespace.
 */
using System.Drawing;
using System.IO;
using Flexivert.Event;
using Flexivert.Plugins;

namespace Flexivert.UI
{
    /// <summary>
    /// The window an algorithm runs in.
    /// </summary>
    public interface IGraphContext
    {
        void Redraw();
        /// <summary>
        /// Waits ms milliseconds; the user may hold the algorithm there when breakable.
        /// </summary>
        void Pause(int ms, bool breakable);
        IGraphFactory GenerateGraphFactory();
    }

    /// <summary>
    /// The order matters: the Customize dialog casts a list index to this enum, so
    /// ApplicationCore.ActionCatTitles must list the titles in this order.
    /// </summary>
    public enum ActionCategories
    {
        Basic,
        View,
        Algorithms,
        Scripts,
        Commands
    }

    public interface IToolbarAction : IFlexivertPlugin
    {
        Image DisplayImage { get; }
        ActionCategories Category { get; }
        void Perform(IFlexivertApplication app);
    }

    /// <summary>
    /// PropertiesForm's report constructor passes PropertyGrid to the main constructor, which
    /// ignores the value.
    /// </summary>
    public enum FlexivertWindows
    {
        PropertyGrid,
        ErrorList,
        Scripting,
        Document,
        Output
    }

    /// <summary>
    /// Plain public fields exposed as ButtonState and passed to ButtonStateChanged handlers; each
    /// flag stands for one toolbar control's enabled or checked state.
    /// </summary>
    public class ApplicationButtonState
    {
        public bool SaveEnabled;
        public bool CompileEnabled;
        public bool PauseActive;
        public bool PauseEnabled;
        public bool NoPauseEnabled;
        public bool NoPauseChecked;
    }

    /// <summary>
    /// What plug-ins and scripts may ask of the main window.
    /// </summary>
    public interface IFlexivertApplication
    {
        event ApplicationButtonStateHandler ButtonStateChanged;
        Graph CreateGraph(GraphTypes gt);
        Graph ApplyAlgorithm(IGraphAlgorithm alg);
        void Alert(string message);
        bool Confirm(string message);
        string Prompt(string message);
        void Error(string error);
        void PrintDocument();
        void ShowWindow(FlexivertWindows window);
        void ExecuteScript(string code);
        IFVPluginManager PluginManager { get; }
        TextWriter Out { get; }
        ApplicationButtonState ButtonState { get; }
    }

    /// <summary>
    /// The toolbar pictures. The art is missing: one blank placeholder serves every member.
    /// </summary>
    public static class Images
    {
        /// <summary>
        /// One bitmap instance is returned by every getter, so callers share it and must not
        /// dispose it or draw on it.
        /// </summary>
        static readonly Image blank = new Bitmap(16, 16);

        public static Image Print { get { return blank; } }
        public static Image Properties { get { return blank; } }
        public static Image ErrorList { get { return blank; } }
        public static Image Script { get { return blank; } }
        public static Image CodeWindow { get { return blank; } }
        public static Image Output { get { return blank; } }
        public static Image NewDocument { get { return blank; } }
        public static Image NewDirectedGraph { get { return blank; } }
        public static Image NewUndirectedGraph { get { return blank; } }
        public static Image OpenDocument { get { return blank; } }
        public static Image SaveDocument { get { return blank; } }
        public static Image Play { get { return blank; } }
        public static Image Pause { get { return blank; } }
        public static Image Resume { get { return blank; } }
        public static Image NoPausing { get { return blank; } }
        public static Image Separator { get { return blank; } }

        public static Image GetDefaultImage(ActionCategories category)
        {
            return blank;
        }
    }
}

namespace Flexivert.Event
{
    /// <summary>
    /// Handlers receive the state object itself and read its public fields.
    /// </summary>
    public delegate void ApplicationButtonStateHandler(Flexivert.UI.ApplicationButtonState state);
}
