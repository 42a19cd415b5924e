/*
 * Loads the program's plugins and settings at startup and holds them for all other code in shared
 * static lists, dictionaries and defaults. InitializeApplication needs FlexivertMain to be set
 * first. It then moves installed plugins into place, loads plugin assemblies by reflection, picks
 * the default plugins from saved type names, gathers script and built-in actions, and rebuilds the
 * toolbars from config\toolbars.xml. The toolbars are rebuilt by cloning those actions by name.
 * SaveSettings writes the toolbar layout and recent-file list back under the executable's folder,
 * and LoadToolbars and LoadRecentList read them again on the next start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Flexivert.UI;
using AIMS.Libraries.CodeEditor;
using System.Reflection;
using System.Xml;
using System.Drawing;
using System.Diagnostics;
using Flexivert.Runtime;
using Flexivert.Plugins;
using System.Windows.Forms;

namespace Flexivert
{
    class ApplicationCore : IFVPluginManager, IApplicationCore
    {
        #region Public Members

        #region Constants
        internal static readonly string[] ActionCatTitles = new string[] { "Basic Actions", "View", "Algorithms", "Scripts and Functions", "External Commands" };


        #endregion

        #region Variables
        /// <summary>
        /// Filled by AttachPlugins during startup. Each public plugin type that implements
        /// IGraphAlgorithm gets its own instance here.
        /// </summary>
        internal static List<IGraphAlgorithm> Algorithms = new List<IGraphAlgorithm>();
        internal static List<IGraphGenerator> Generators = new List<IGraphGenerator>();
        internal static List<IGraphFactory> Factories = new List<IGraphFactory>();
        internal static List<IGraphPlotter> Plotters = new List<IGraphPlotter>();
        internal static List<IScriptLanguage> Languages = new List<IScriptLanguage>();
        /// <summary>
        /// Keyed by lower-cased file extension. A later storage manager with the same extension
        /// replaces an earlier one, and the same holds for Exporters.
        /// </summary>
        internal static Dictionary<string, IGraphStorageManager> Importers = new Dictionary<string, IGraphStorageManager>();
        internal static Dictionary<string, IGraphStorageManager> Exporters = new Dictionary<string, IGraphStorageManager>();
        /// <summary>
        /// Holds at most 18 paths after LoadRecentList. SaveRecentList writes back whatever is in
        /// it at shutdown.
        /// </summary>
        internal static List<string> RecentFiles = new List<string>();
        /// <summary>
        /// The private constructor creates one list for each of the five categories. Any code that
        /// indexes a category other than those five throws KeyNotFoundException.
        /// </summary>
        internal static Dictionary<ActionCategories, List<IToolButton>> ToolbarActions = new Dictionary<ActionCategories, List<IToolButton>>();
        #endregion

        #region Default Values

        /// <summary>
        /// The setter stores the plugin's full type name in Settings. LoadPluginSettings matches
        /// that name against the loaded factories on the next start.
        /// </summary>
        internal static IGraphFactory DefaultGraphFactory
        {
            get
            {
                return defaultGraphFactory;
            }
            set
            {
                defaultGraphFactory = value;
                Settings.DefaultGraphFactory = defaultGraphFactory.GetType().FullName;
            }
        }

        internal static IScriptLanguage DefaultLanguage
        {
            get
            {
                return defaultLanguage;
            }
            set
            {
                defaultLanguage = value;
                Settings.DefaultScriptLanguage = value.GetType().FullName;
            }
        }

        public IGraphPlotter DisplayPlotter
        {
            get
            {
                return defaultDisplayPlotter;
            }
            internal set
            {
                defaultDisplayPlotter = value;
                Settings.DefaultDisplayGraphPlotter = value.GetType().FullName;
            }
        }

        public IGraphPlotter PrintPlotter
        {
            get
            {
                return defaultPrintPlotter;
            }
            internal set
            {
                defaultPrintPlotter = value;
                Settings.DefaultPrintGraphPlotter = value.GetType().FullName;
            }
        }


        #endregion

        #endregion

        #region Methods



        /// <summary>
        /// Makes a fresh factory of the same concrete type as the current default. This needs that
        /// type to have a public parameterless constructor.
        /// </summary>
        public IGraphFactory CreateGraphFactory()
        {
            System.Reflection.ConstructorInfo ci = defaultGraphFactory.GetType().GetConstructor(Type.EmptyTypes);
            return (IGraphFactory)ci.Invoke(new object[0]);
        }

        /// <summary>
        /// Tries the named assembly first. If the load fails or the type is missing there, it falls
        /// back to typeDic, which AttachPlugins fills with every public non-plugin type it sees.
        /// </summary>
        public Type GetType(string typeName, string assemblyName)
        {
            Type t = null;
            try
            {
                Assembly a = Assembly.Load(assemblyName);
                t = a.GetType(typeName);
            }
            catch { }
            if (t == null)
            {
                t = typeDic[typeName];
            }
            return t;
        }

        #endregion

        /// <summary>
        /// True only while the splash screen is open, which is from its creation in
        /// InitializeApplication until it is disposed near the end of that method.
        /// </summary>
        public bool CanUpdate { get { return ss != null; } }
        
        /// <summary>
        /// Does nothing once the splash screen has been closed, so plugins may call it at any time.
        /// </summary>
        public void SetLoadingMessage(string msg) { if (ss != null) ss.CurrentAction = msg; }

        

        #region Static Members

        static Settings settings;

        
        internal static Settings Settings
        {
            get { return settings; }
        }

        static UI.ToolbarManager toolbarManager;
        internal static UI.ToolbarManager ToolbarManager
        {
            get { return toolbarManager; }
        }

        /// <summary>
        /// Static initializers run in textual order, so ToolbarActions already exists when this
        /// runs the private constructor that fills its five category lists.
        /// </summary>
        static IFVPluginManager pm = new ApplicationCore();

        static FlexivertMain fv = null;

        internal static FlexivertMain FlexivertMain
        {
            get
            {
                return fv;
            }
            set
            {
                fv = value;
            }
        }


        internal static IFVPluginManager Default
        {
            get
            {
                return pm;
            }
        }

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Resolves a relative path against the executable's folder with a backslash. For example,
        /// with the executable in folder D, "config\\recent.xml" becomes D\config\recent.xml.
        /// </summary>
        internal static string GetFolderPath(string path)
        {
            FileInfo fi = new FileInfo(Application.ExecutablePath);
            return fi.Directory.FullName + "\\" + path;
        }

        internal static void InitSyntax(CodeEditorControl editor)
        {
            // The syntax comes from the current default script language, so LoadPluginSettings
            // must have run before any editor is initialized.
            editor.Document.Parser.Init(AIMS.Libraries.CodeEditor.Syntax.Language.FromSyntaxFile(defaultLanguage.GetSyntaxStream()));
        }

        /// <summary>
        /// Writes one toolbar element per toolbar, with a button child per item holding only type
        /// and name. LoadToolbars later matches buttons by that name.
        /// </summary>
        internal static void SaveToolbars(UI.ToolbarManager tbm)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><toolbars></toolbars>");
            XmlElement root = doc.DocumentElement;
            foreach (Toolbar tb in tbm.Items)
            {
                XmlNode xntb = doc.CreateElement("toolbar");
                Point loc = tb.Location;
                xntb.Attributes.Append(doc.CreateAttribute("name")).Value = tb.Name;
                xntb.Attributes.Append(doc.CreateAttribute("left")).Value = loc.X.ToString();
                xntb.Attributes.Append(doc.CreateAttribute("top")).Value = loc.Y.ToString();
                // Lower-cased here; LoadToolbars parses the pane case-insensitively, so the value
                // reads back unchanged.
                xntb.Attributes.Append(doc.CreateAttribute("pane")).Value = tb.Pane.ToString().ToLower();
                xntb.Attributes.Append(doc.CreateAttribute("visible")).Value = tb.Visible.ToString();
                foreach (IToolButton tbitem in tb.Items)
                {
                    XmlNode xntbitem = doc.CreateElement("button");
                    xntbitem.Attributes.Append(doc.CreateAttribute("type")).Value = tbitem.Type;
                    xntbitem.Attributes.Append(doc.CreateAttribute("name")).Value = tbitem.Name;
                    xntb.AppendChild(xntbitem);
                }
                root.AppendChild(xntb);
            }
            doc.Save(GetFolderPath("config\\toolbars.xml"));
        }

        /// <summary>
        /// Persists all three stores together: settings, toolbar layout and recent files.
        /// </summary>
        internal static void SaveSettings()
        {
            settings.Save();
            SaveToolbars(toolbarManager);
            SaveRecentList();
        }

        // <summary>
        //    This method initializes global data necessary for the entire application
        // </summary>
        internal static void InitializeApplication()
        {
            // Set before any plugin is loaded, so plugin objects can reach the core through
            // FlexivertObject.Core.
            FlexivertObject.Core = (IApplicationCore)Default;
            settings = new Settings(GetFolderPath("config\\settings.xml"));

            // fv must already be assigned. The splash screen, AttachPlugins error reporting and
            // plugin application all use it.
            ss = new SplashScreen(fv);
            if (settings.CheckForUpdates)
            {
                ss.CurrentAction = "Checking for updates";
                // Startup blocks until the updater process exits.
                Process p = Process.Start(GetFolderPath("FVUpdate.exe"));
                p.WaitForExit();
            }

            ss.CurrentAction = "Loading plugins";
            // Retrieve all new plugins to be installed
            DirectoryInfo di = new DirectoryInfo(GetFolderPath("installs"));
            FileInfo[] plugins = di.GetFiles("*.fvp");


            // Files are moved to the plugins folder before being loaded
            foreach (FileInfo fi in plugins)
            {
                // An older copy in plugins is deleted first because FileInfo.MoveTo refuses an
                // existing destination.
                if (System.IO.File.Exists(GetFolderPath("plugins\\") + fi.Name))
                {
                    System.IO.File.Delete(GetFolderPath("plugins\\") + fi.Name);
                }
                fi.MoveTo(GetFolderPath("plugins\\") + fi.Name);
            }

            // Load plugins from the plugins folder
            di = new DirectoryInfo(GetFolderPath("plugins"));
            plugins = di.GetFiles("*.fvp");
            // Installer .fvp files load before plain .dll files. Where two storage managers share
            // an extension, the one loaded last is kept.
            AttachPlugins(plugins, ss);

            // Load .dlls with no installer
            plugins = di.GetFiles("*.dll");
            AttachPlugins(plugins, ss);

            ss.CurrentAction = "Loading plugins";
            // Application.Exit does not stop this method, so it returns here; LoadPluginSettings
            // would throw on index 0 of an empty list.
            if (Factories.Count == 0 || Plotters.Count == 0 || Languages.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Some necessary modules do not exist. Program cannot start.", "Flexivert", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                System.Windows.Forms.Application.Exit();
                return;
            }
            // Load preferences for the loaded plugins
            LoadPluginSettings();

            ss.CurrentAction = "Creating Script Actions";
            // Load Scripts
            LoadScripts();

            ss.CurrentAction = "Initializing User Interface";
            // Applies the plugins to the main form
            foreach (IGraphAlgorithm alg in Algorithms)
            {
                fv.ApplyPlugin(alg);
            }
            foreach (IGraphGenerator gen in Generators)
            {
                fv.ApplyPlugin(gen);
            }
            fv.LoadStorageManagers();
            // Runs after AttachPlugins and LoadScripts so the sort takes in plugin and script
            // buttons. It must also precede LoadToolbars, which clones buttons out of these lists.
            BuildActionList();
            toolbarManager = LoadToolbars();

            // fv.toolStripContainer1 is where the loaded toolbars are rendered.
            toolbarManager.RenderToolStrip(fv.toolStripContainer1);
            // Loading recent list
            LoadRecentList();

            ss.CurrentAction = "Applying preferences";
            fv.OnAfterInit();
            // Apply saved user preferences
            fv.ApplySettings();

            ss.Close();
            ss.Dispose();
            ss = null;
            // Runs only after the UI is fully set up, so files named on the command line open in a
            // ready main window.
            ProcessCommandLine(Environment.CommandLine, fv);
        }

        /// <summary>
        /// Splits the raw command line into tokens. A double-quoted run becomes one token without
        /// its quotes, spaces separate tokens, and an unquoted token runs to the next space or the
        /// end.
        /// </summary>
        internal static void ProcessCommandLine(string cmd, FlexivertMain fv)
        {
            List<string> result = new List<string>();
            int pos = 0;
            string temp = "";
            while (pos < cmd.Length)
            {
                temp = "";
                if (cmd[pos] == '\"')
                {
                    pos++;
                    while (cmd[pos] != '\"')
                    {
                        temp += cmd[pos];
                        pos++;
                    }
                    pos++;
                    result.Add(temp);
                    continue;
                }
                else if (cmd[pos] == ' ')
                {
                    pos++;
                    continue;
                }
                while (cmd[pos] != ' ')
                {
                    temp += cmd[pos];
                    pos++;
                    if (pos == cmd.Length) break;
                }
                result.Add(temp);
            }
            // The first token is the program path itself. For example, "fv dir\fv.exe" a.g "b c.g"
            // yields a.g and b c.g to try.
            result.RemoveAt(0);
            foreach (string s in result)
            {
                // Only tokens naming existing files are opened; other arguments are silently
                // ignored.
                if (File.Exists(s))
                {
                    fv.OpenFile(s);
                }
            }
        }

        // <summary>
        //     This method loads all .dll and .fvp files as plugins
        //     into the Flexivert application.
        // </summary>
        #endregion

        #region Private Static Members

        private static Dictionary<string, Type> typeDic = new Dictionary<string, Type>();


        /// <summary>
        /// For each file, every public type implementing IFlexivertPlugin is checked against each
        /// plugin interface in turn. A type implementing several interfaces gets a separate
        /// instance per match, because the constructor is invoked once for each. Any exception
        /// skips the rest of that file and reports it through fv.Error. Objects already added from
        /// the file stay registered.
        /// </summary>
        static void AttachPlugins(FileInfo[] plugins, SplashScreen ss)
        {
            foreach (FileInfo f in plugins)
            {
                try
                {
                    Assembly a = Assembly.LoadFile(f.FullName);
                    Type[] tarray = a.GetTypes();
                    ss.CurrentAction = "Loading " + f.Name;
                    foreach (Type t in tarray)
                    {
                        if (t.IsPublic)
                        {
                            object[] args = new object[] { };
                            if (t.GetInterface("Flexivert.Plugins.IFlexivertPlugin") != null)
                            {
                                // Plugin types need a public parameterless constructor. Without
                                // one this is null, Invoke throws, and the file lands in the catch
                                // below.
                                ConstructorInfo constructor = t.GetConstructor(Type.EmptyTypes);
                                if (t.GetInterface("Flexivert.Plugins.IGraphAlgorithm") != null)
                                {
                                    Algorithms.Add((IGraphAlgorithm)constructor.Invoke(args));
                                }
                                if (t.GetInterface("Flexivert.Plugins.IGraphGenerator") != null)
                                {
                                    Generators.Add((IGraphGenerator)constructor.Invoke(args));
                                }
                                if (t.GetInterface("Flexivert.Plugins.IGraphFactory") != null)
                                {
                                    Factories.Add((IGraphFactory)constructor.Invoke(args));
                                }
                                if (t.GetInterface("Flexivert.Plugins.IGraphPlotter") != null)
                                {
                                    Plotters.Add((IGraphPlotter)constructor.Invoke(args));
                                }
                                if (t.GetInterface("Flexivert.Plugins.IGraphStorageManager") != null)
                                {
                                    IGraphStorageManager sm = (IGraphStorageManager)constructor.Invoke(args);
                                    // Storage managers get the core before they are registered, so
                                    // they can use it for their work.
                                    sm.PluginManager = Default;
                                    if (sm.Importer) { Importers[sm.Extension.ToLower()] = sm; }
                                    if (sm.Exporter) { Exporters[sm.Extension.ToLower()] = sm; }
                                }
                                if (t.GetInterface("Flexivert.UI.IToolbarAction") != null)
                                {
                                    IToolbarAction action = (IToolbarAction)constructor.Invoke(args);
                                    PluginManagedToolButton pmtb = new PluginManagedToolButton(action);
                                    // This null check comes after the wrapper is built from action.
                                    if (action != null)
                                    {
                                        // The action's category must be one of the five lists the
                                        // constructor created.
                                        ToolbarActions[pmtb.Category].Add(pmtb);
                                    }
                                }
                                if (t.GetInterface("Flexivert.Plugins.IScriptLanguage") != null)
                                {
                                    Languages.Add((IScriptLanguage)constructor.Invoke(args));
                                }
                            }
                            else
                            {
                                // Kept so GetType can resolve types from plugin assemblies by full
                                // name alone.
                                typeDic[t.FullName] = t;
                            }
                        }
                    }
                }
                catch
                {
                    fv.Error("Plugin file '" + f.Name + "' could not be loaded.");
                }
            }

        }

        /// <summary>
        /// Missing file means an empty list. num counts only graph elements, so the 19th graph gets
        /// num 19 and is skipped, keeping at most 18.
        /// </summary>
        static void LoadRecentList()
        {
            if (File.Exists(GetFolderPath("config\\recent.xml")))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading this file fetches no external resources.
                doc.XmlResolver = null;
                doc.Load(GetFolderPath("config\\recent.xml"));
                XmlElement root = doc.DocumentElement;
                int num = 0;
                foreach (XmlNode n in root.ChildNodes)
                {

                    if (n.Name == "graph" && (++num) < 19)
                    {
                        RecentFiles.Add(n.Attributes["src"].Value);
                    }
                }
            }
        }

        static void SaveRecentList()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("documents"));
            XmlElement root = doc.DocumentElement;
            foreach (string fn in RecentFiles)
            {
                XmlNode xnode = root.AppendChild(doc.CreateElement("graph"));
                xnode.Attributes.Append(doc.CreateAttribute("src")).Value = fn;
                root.AppendChild(xnode);
            }
            doc.Save(GetFolderPath("config\\recent.xml"));
        }

        /// <summary>
        /// Rebuilds each named toolbar with its pane, location and visibility. The file must exist
        /// and each toolbar needs pane, left, top and visible attributes, or parsing throws.
        /// </summary>
        static UI.ToolbarManager LoadToolbars()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(GetFolderPath("config\\toolbars.xml"));
            XmlElement root = doc.DocumentElement;
            UI.ToolbarManager tbm = new UI.ToolbarManager();

            foreach (XmlNode xntb in root.GetElementsByTagName("toolbar"))
            {
                if (xntb.Attributes["name"] != null)
                {
                    Toolbar tb = new Toolbar(xntb.Attributes["name"].Value);
                    tb.Pane = (ToolStripPanes)Enum.Parse(typeof(ToolStripPanes), xntb.Attributes["pane"].Value, true);
                    tb.Location = new Point(int.Parse(xntb.Attributes["left"].Value), int.Parse(xntb.Attributes["top"].Value));
                    tb.Visible = bool.Parse(xntb.Attributes["visible"].Value);
                    foreach (XmlNode xmnode in xntb.ChildNodes)
                    {
                        IToolButton itb = CreateToolButton(xmnode.Attributes["type"].Value, xmnode.Attributes["name"].Value);
                        // Buttons whose names no longer match any action, such as those of a
                        // removed plugin, are dropped.
                        if (itb != null)
                        {
                            tb.Items.Add(itb);
                        }
                    }
                    tbm.AddToolBar(tb);
                }
            }
            return tbm;

        }

        /// <summary>
        /// Every .fvs file in plugins and, if present, in scripts becomes a Scripts action. A
        /// script present in both folders yields two buttons.
        /// </summary>
        static void LoadScripts()
        {
            DirectoryInfo di = new DirectoryInfo(GetFolderPath("plugins"));
            FileInfo[] scripts = di.GetFiles("*.fvs");
            foreach (FileInfo fi in scripts)
            {
                ToolbarActions[ActionCategories.Scripts].Add(new ScriptToolButton(fi.FullName));
            }
            di = new DirectoryInfo(GetFolderPath("scripts"));
            if (di.Exists)
            {
                scripts = di.GetFiles("*.fvs");
                foreach (FileInfo fi in scripts)
                {
                    ToolbarActions[ActionCategories.Scripts].Add(new ScriptToolButton(fi.FullName));
                }
            }

        }

        static void BuildActionList()
        {
            ToolbarActions[ActionCategories.Basic].Add(new SystemManagedToolButton("new"));
            ToolbarActions[ActionCategories.Basic].Add(new SystemManagedToolButton("open"));
            ToolbarActions[ActionCategories.Basic].Add(new SystemManagedToolButton("save"));
            ToolbarActions[ActionCategories.Basic].Add(new SystemManagedToolButton("compile"));
            ToolbarActions[ActionCategories.Basic].Add(new SystemManagedToolButton("ga_pause"));
            ToolbarActions[ActionCategories.Basic].Add(new SystemManagedToolButton("ga_nopause"));

            ToolbarActions[ActionCategories.Basic].Sort(new ToolButtonNameComparer());
            ToolbarActions[ActionCategories.Algorithms].Sort(new ToolButtonNameComparer());
            ToolbarActions[ActionCategories.Scripts].Sort(new ToolButtonNameComparer());
            ToolbarActions[ActionCategories.Commands].Sort(new ToolButtonNameComparer());
            ToolbarActions[ActionCategories.View].Sort(new ToolButtonNameComparer());
            // Inserted after sorting so the separator always stays first in the Basic list. Its
            // name "-" lets toolbars.xml refer to separators.
            ToolbarActions[ActionCategories.Basic].Insert(0, new SystemManagedToolButton("-"));
        }

        /// <summary>
        /// Searches every category by name alone, and the first match wins. It returns a clone so
        /// each toolbar owns its own button and ToolStripItem, or null if no action has that name.
        /// </summary>
        static IToolButton CreateToolButton(string type, string name)
        {
            foreach (List<IToolButton> lst in ToolbarActions.Values)
            {
                foreach (IToolButton tb in lst)
                {
                    if (tb.Name == name)
                    {
                        return tb.Clone();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each default first falls back to the first loaded plugin. It is then replaced by the
        /// plugin whose full type name equals the saved one.
        /// </summary>
        static void LoadPluginSettings()
        {
            String gf = Settings.DefaultGraphFactory;
            String sl = Settings.DefaultScriptLanguage;
            String dp = Settings.DefaultDisplayGraphPlotter;
            String pp = Settings.DefaultPrintGraphPlotter;
            defaultGraphFactory = Factories[0];
            defaultDisplayPlotter = Plotters[0];
            defaultPrintPlotter = Plotters[0];
            defaultLanguage = Languages[0];
            foreach (IGraphFactory gfa in Factories)
            {
                if (gfa.GetType().FullName == gf)
                {
                    defaultGraphFactory = gfa;
                    break;
                }
            }
            foreach (IScriptLanguage s in Languages)
            {
                if (s.GetType().FullName == sl)
                {
                    defaultLanguage = s;
                    break;
                }
            }
            // Starts at 1 because index 0 is already the fallback. There is no break, so if
            // several plotters share the saved name, the last one wins.
            for (int i = 1; i < Plotters.Count; i++)
            {
                if (Plotters[i].GetType().FullName == dp)
                {
                    defaultDisplayPlotter = Plotters[i];
                }
                if (Plotters[i].GetType().FullName == pp)
                {
                    defaultPrintPlotter = Plotters[i];
                }
            }
        }

        /// <summary>
        /// Left null until LoadPluginSettings runs.
        /// </summary>
        internal static IGraphPlotter defaultDisplayPlotter = null, defaultPrintPlotter = null;
        static IScriptLanguage defaultLanguage = null;
        static IGraphFactory defaultGraphFactory = null;
        static SplashScreen ss = null;

        /// <summary>
        /// Runs once, through the static pm initializer, to create the five category lists that all
        /// action code indexes.
        /// </summary>
        ApplicationCore() {
            ToolbarActions[ActionCategories.Basic] = new List<IToolButton>();
            ToolbarActions[ActionCategories.Algorithms] = new List<IToolButton>();
            ToolbarActions[ActionCategories.Commands] = new List<IToolButton>();
            ToolbarActions[ActionCategories.Scripts] = new List<IToolButton>();
            ToolbarActions[ActionCategories.View] = new List<IToolButton>();
        }
        #endregion
    }
}
