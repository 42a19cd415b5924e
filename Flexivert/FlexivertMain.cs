/*
 * Main window of a graph editor, built on a docking container that holds graph documents, script
 * documents and four tool windows: properties, error list, quick script and output. It also
 * implements IFlexivertApplication, so scripts and plugins use it to create graphs, apply
 * algorithms, prompt the user and write output. Tool windows are created on demand, and
 * frm_FormClosed sets their fields back to null, so each user checks for null and recreates the
 * window. Files are read and written through ApplicationCore.Importers and
 * ApplicationCore.Exporters, keyed by lowercase extension. dockCode_ActiveContentChanged
 * recomputes menu and button state and then raises ButtonStateChanged. The constructor registers
 * the window with ApplicationCore, OnAfterInit docks the tool windows, and the Shown handler
 * initializes the application core.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AIMS.Libraries.Forms.Docking;
using Flexivert.UI;
using Flexivert.Plugins;
using Flexivert.Event;
using Flexivert.Runtime;

namespace Flexivert
{
	/// <summary>
	/// Coordinates the docked windows and handles the menu commands. The public members form the
	/// interface that scripts and plugins call back into.
	/// </summary>
	internal class FlexivertMain : Form, IFlexivertApplication
	{
		/// <summary>
		/// Each of these four tool-window fields is null while its window is closed, because
		/// frm_FormClosed clears it. Code that uses one checks for null first or calls the matching
		/// Create method.
		/// </summary>
		private PropertiesForm frmProps;
		private ErrorList frmErrors;
		private ScriptForm frmScript;
		private OutputForm frmOutput;
		/// <summary>
		/// The same instance is handed to every ButtonStateChanged subscriber and returned by
		/// ButtonState, so subscribers see later updates in place.
		/// </summary>
		private ApplicationButtonState state = new ApplicationButtonState();
		/// <summary>
		/// UpdateGraphButtons runs before any document exists, so the Graph and Edit menus start
		/// disabled.
		/// </summary>
		public FlexivertMain()
		{
			InitializeComponent();
			UpdateGraphButtons();
			ApplicationCore.FlexivertMain = this;
		}
		/// <summary>
		/// Creates the properties window docked left and the output, error list and quick script
		/// windows docked bottom. With no document open, UpdatePauseButtons then disables both
		/// pause buttons.
		/// </summary>
		internal void OnAfterInit()
		{
			CreatePropertiesForm();
			CreateOutputWindow();
			CreateErrorList();
			CreateQuickScript();
			UpdatePauseButtons();
		}
		/// <summary>
		/// Hooking FormClosed lets frm_FormClosed null the field. The grid's value-change event
		/// marks the active graph unsaved and redraws it.
		/// </summary>
		private void CreatePropertiesForm()
		{
			frmProps = new PropertiesForm(FlexivertWindows.PropertyGrid);
			frmProps.FormClosed += frm_FormClosed;
			frmProps.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.DockLeft);
			frmProps.propertyGrid1.PropertyValueChanged += propertyGrid1_PropertyValueChanged;
			frmProps.Focus();
		}
		/// <summary>
		/// Also called from the compile paths when errors must be shown but the list has been
		/// closed.
		/// </summary>
		private void CreateErrorList()
		{
			frmErrors = new ErrorList();
			frmErrors.FormClosed += frm_FormClosed;
			frmErrors.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.DockBottom);
			frmErrors.Focus();
		}
		private void CreateQuickScript()
		{
			// The false argument marks this ScriptForm as the quick script rather than a graph's
			// code document; mnuCompile_Click checks IsDocument to tell the two apart.
			frmScript = new ScriptForm(false);
			frmScript.FormClosed += frm_FormClosed;
			frmScript.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.DockBottom);
			frmScript.Focus();
		}
		private void CreateOutputWindow()
		{
			frmOutput = new OutputForm();
			frmOutput.FormClosed += frm_FormClosed;
			frmOutput.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.DockBottom);
			frmOutput.Focus();
		}
		/// <summary>
		/// When a ScriptForm is active, the graph is taken from its Tag, so a script document
		/// resolves to its owning graph. A null Tag or any other active document yields null.
		/// </summary>
		private GraphForm GetActiveGraphForm()
		{
			GraphForm gf = null;
			if (dockCode.ActiveDocument is GraphForm)
			{
				gf = (GraphForm)dockCode.ActiveDocument;
			}
			else if (dockCode.ActiveDocument is ScriptForm)
			{
				gf = (GraphForm)((ScriptForm)dockCode.ActiveDocument).Tag;
			}
			return gf;
		}
		#region GENERIC OPERATIONS

		#region FILE SAVE

		/// <summary>
		/// Returns false when the dialog is cancelled, without touching the form.
		/// </summary>
		private bool SaveFileAs(GraphForm form)
		{
			if (SFD.ShowDialog(this) == DialogResult.OK)
			{
				bool result = SaveFile(form, SFD.FileName);
				// Only a file the document now stands for, one in a format that reads back, is recent.
				if (result && form.FileName == new FileInfo(SFD.FileName).FullName)
				{
					AddToRecent(SFD.FileName);
				}
				return result;
			}
			return false;
		}
		/// <summary>
		/// The exporter key is the extension without its dot, lowercased: "Net.FVGX" looks up
		/// "fvgx". An unregistered extension makes the dictionary throw, and a name with no
		/// extension makes Substring(1) throw. Both are caught, logged to the output window and
		/// reported as "Saving failed."
		/// </summary>
		private bool SaveFile(GraphForm form, string fileName)
		{
			FileInfo fi = new FileInfo(fileName);
			try
			{
				IGraphStorageManager manager = ApplicationCore.Exporters[fi.Extension.Substring(1).ToLower()];
				// The macro code is handed to the manager before Save, so a format that stores
				// code can write it with the graph.
				manager.Code = form.MacroCode;
				if (manager.Save(form.Graph, fi.FullName))
				{
					// Only a format that can also be read back becomes the document's file. After
					// an export-only save, the form keeps its old name and saved state, but the
					// method still returns true.
					if (manager.Importer)
					{
						form.Text = fi.Name;
						form.FileName = fi.FullName;
						form.SetSaved(true);
					}
					return true;
				}
				MessageBox.Show(this, "The file specified has an unsupported format.", "Flexivert",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				Error(ex.ToString());
				MessageBox.Show(this, "Saving failed.", "Flexivert", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		#endregion

		#region PLUGIN MANAGEMENT

		/// <summary>
		/// Only items with a null Tag count as submenus, because plugin items carry their plugin in
		/// Tag. A missing group is appended, so repeated path segments share one submenu.
		/// </summary>
		private ToolStripMenuItem FindSubMenu(ToolStripMenuItem mnu, string text)
		{
			foreach (ToolStripMenuItem mnuitem in mnu.DropDownItems)
			{
				if (mnuitem.Text == text && mnuitem.Tag == null)
				{
					return mnuitem;
				}
			}
			return (ToolStripMenuItem)mnu.DropDownItems.Add(text);
		}
		/// <summary>
		/// Builds a dialog filter of "Name|*.ext" pairs and puts the fvgx entry first so it is the
		/// default. Pipes in display names become spaces because the pipe is the separator.
		/// Example: txt then fvgx gives "B|*.fvgx|A|*.txt|", and the trailing pipe is cut. An empty
		/// dictionary gives "".
		/// </summary>
		private string CreateFDFilter(Dictionary<string, IGraphStorageManager> dic)
		{
			string filter = "";
			foreach (IGraphStorageManager man in dic.Values)
			{
				if (man.Extension.ToLower() == "fvgx")
				{
					filter = man.DisplayName.Replace("|", " ") + "|*." + man.Extension + "|" + filter;
				}
				else
				{
					filter += man.DisplayName.Replace("|", " ") + "|*." + man.Extension + "|";
				}
			}
			if (filter.Length > 0)
			{
				filter = filter.Substring(0, filter.Length - 1);
			}
			return filter;
		}

		#endregion

		#region RECENT FILES

		/// <summary>
		/// Moves the file to the front of the list. Matching ignores case, so "C:\A.fvgx" replaces
		/// an older "c:\a.fvgx".
		/// </summary>
		private void AddToRecent(string fileName)
		{
			foreach (string s in ApplicationCore.RecentFiles)
			{
				if (s.ToLower() == fileName.ToLower())
				{
					ApplicationCore.RecentFiles.Remove(s);
					// The break is required because removing from the list and then continuing the
					// foreach would throw on the next step.
					break;
				}
			}
			ApplicationCore.RecentFiles.Insert(0, fileName);
		}

		#endregion

		#region SCRIPT EXECUTION

		/// <summary>
		/// Runs code against the active graph, or against null when none is active. The errors flag
		/// picks between showing compile errors in the error list and showing a generic alert on
		/// failure.
		/// </summary>
		private void ExecuteScript(string code, bool errors)
		{
			IScriptLanguage lang = ApplicationCore.DefaultLanguage;
			GraphForm gf = GetActiveGraphForm();
			ShowWindow(FlexivertWindows.Output);
			// The returned writer is not used; the call opens the output window if needed and sets
			// its target, so output written during the run goes under plugins and scripts.
			GetOutput(OutputForm.Targets.PluginsAndScripts);
			if (lang.Execute(code, gf == null ? null : gf.Graph, this))
			{
				if (gf != null)
				{
					gf.InvalidatePlotting();
				}
				if (frmErrors != null)
				{
					frmErrors.ClearErrors();
				}
			}
			else if (errors)
			{
				// A null list means the code compiled but produced nothing to run. Errors are
				// linked to the quick script form for navigation.
				List<ScriptError> errs = lang.GetLastErrors();
				if (errs != null)
				{
					GetOutput(OutputForm.Targets.Compiler).WriteLine("Compile failed due to " + errs.Count + " error(s).");
					if (frmErrors == null)
					{
						CreateErrorList();
					}
					frmErrors.SetErrors(errs, frmScript);
					Alert("There were compile errors. See error list for details.");
					frmErrors.Activate();
					frmErrors.Focus();
				}
				else if (frmErrors != null)
				{
					GetOutput(OutputForm.Targets.Compiler).WriteLine("Compiled code generated no executable items.");
					frmErrors.ClearErrors();
				}
			}
			else
			{
				Alert("There was a problem in script!");
			}
		}

		#endregion

		#region TOOLBAR MENU

		/// <summary>
		/// Adds one item per ToolStrip in the panel. Its check mark mirrors the strip's current
		/// visibility, and its Tag holds the strip for toolbarItem_Click.
		/// </summary>
		private void AddToToolbarMenu(ToolStripPanel panel)
		{
			foreach (Control c in panel.Controls)
			{
				if (c is ToolStrip)
				{
					ToolStrip ts = (ToolStrip)c;
					ToolStripMenuItem menu = new ToolStripMenuItem(c.Text);
					menu.Checked = ts.Visible;
					menu.Tag = ts;
					menu.Click += toolbarItem_Click;
					toolBarToolStripMenuItem.DropDownItems.Add(menu);
				}
			}
		}

		#endregion

		#region OUTPUT CONSOLE

		/// <summary>
		/// Recreates the output window if it was closed. The target set here stays in effect for
		/// later writes through the same writer until another call changes it.
		/// </summary>
		private TextWriter GetOutput(OutputForm.Targets target)
		{
			if (frmOutput == null)
			{
				CreateOutputWindow();
			}
			frmOutput.Target = target;
			return frmOutput.Writer;
		}

		#endregion

		#region CONTEXT TOOL MENU
		/// <summary>
		/// Same as AddToToolbarMenu, but fills the toolbar context menu.
		/// </summary>
		private void AddToToolbarContextMenu(ToolStripPanel panel)
		{
			foreach (Control c in panel.Controls)
			{
				if (c is ToolStrip)
				{
					ToolStrip ts = (ToolStrip)c;
					ToolStripMenuItem menu = new ToolStripMenuItem(c.Text);
					menu.Checked = ts.Visible;
					menu.Tag = ts;
					menu.Click += toolbarItem_Click;
					mnuToolbarContext.Items.Add(menu);
				}
			}
		}

		#endregion
        #endregion GENERIC OPERATIONS
		#region INTERNAL OPERATIONS
		#region FILE OPERATIONS
		/// <summary>
		/// A new graph, or one loaded from an import-only format, has no FileName, so saving it
		/// goes through the Save As dialog.
		/// </summary>
		internal bool SaveFile(GraphForm form)
		{
			if (form.FileName == null)
			{
				return SaveFileAs(form);
			}
			return SaveFile(form, form.FileName);
		}
		#endregion
		#region WINDOW OPERATIONS
		/// <summary>
		/// Each report gets its own floating PropertiesForm. It is not tracked in frmProps and not
		/// hooked to frm_FormClosed.
		/// </summary>
		internal void ShowReport(IGraphReport report)
		{
			PropertiesForm pf = new PropertiesForm(report);
			pf.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.Float);
		}
		/// <summary>
		/// The Graph and Edit menus are enabled only when a graph is active and not in the middle
		/// of a selection.
		/// </summary>
		internal void UpdateGraphButtons()
		{
			bool b = GetActiveGraphForm() != null;
			if (b)
			{
				b = b && !GetActiveGraphForm().Selecting;
			}
			graphToolStripMenuItem.Enabled = mnuEdit.Enabled = b;
		}
		/// <summary>
		/// A document already open under the exact same path string is brought forward and moved to
		/// the top of the recent list instead of being loaded again.
		/// </summary>
		internal void OpenFile(string fileName)
		{
			foreach (IDockableWindow win in dockCode.Documents)
			{
				if (win is GraphForm && ((GraphForm)win).FileName == fileName)
				{
					((GraphForm)win).Activate();
					((GraphForm)win).Focus();
					AddToRecent(((GraphForm)win).FileName);
					return;
				}
			}
			FileInfo fi = new FileInfo(fileName);
			try
			{
				// For a script file, Yes runs it and stops. No falls through to the importer
				// lookup below.
				if (fi.Extension.ToLower() == ".fvs")
				{
					DialogResult ok = MessageBox.Show("Do you want to run '" + fi.Name + "'?", "Flexivert",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (ok == DialogResult.Yes)
					{
						StreamReader sr = new StreamReader(fi.OpenRead());
						string code = sr.ReadToEnd();
						sr.Close();
						ExecuteScript(code);
						return;
					}
				}
				// An unknown extension makes the dictionary throw. The catch then shows the
				// exception, and execution continues to the unsupported-extension message, so the
				// user sees two boxes. A null graph from Load leads to the second message only.
				IGraphStorageManager manager = ApplicationCore.Importers[fi.Extension.Substring(1).ToLower()];
				Graph g = manager.Load(fi.FullName);
				if (g != null)
				{
					GraphForm gf = new GraphForm(g, manager.Code);
					gf.Text = fi.Name;
					// Only a file that can also be saved in its own format becomes the document's
					// file name and enters the recent list; otherwise a later Save asks for a new
					// name.
					if (manager.Exporter)
					{
						gf.FileName = fi.FullName;
						AddToRecent(fi.FullName);
					}
					gf.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.Document);
					return;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			MessageBox.Show(this, "The file '" + fi.Name + "' has an unsupported extension.", "Flexivert",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// With a graph's code document active, its MacroCode is compiled into a runtime and
		/// attached to the graph. With the quick script active, the script is executed with error
		/// reporting on. Any other active content does nothing.
		/// </summary>
		internal void mnuCompile_Click(object sender, EventArgs e)
		{
			if (dockCode.ActiveContent == null)
			{
				return;
			}
			GraphForm gf = GetActiveGraphForm();
			if (dockCode.ActiveContent is ScriptForm)
			{
				IScriptLanguage lang = ApplicationCore.DefaultLanguage;
				if (((ScriptForm)dockCode.ActiveContent).IsDocument)
				{
					//destroy existing script
					if (gf.Macro != null)
					{
						// The old runtime is detached before the compile starts, whether or not
						// the compile then succeeds.
						gf.Macro.Detach();
					}
					try
					{
						GetOutput(OutputForm.Targets.Compiler).WriteLine("Compile started for '" + gf.TabText + "'.");
						IGraphRuntime newScript = lang.CreateGraphRuntime(gf.MacroCode);
						if (newScript != null)
						{
							GetOutput(OutputForm.Targets.Compiler).WriteLine("Compile succeeded.");
							gf.Macro = newScript;
							newScript.Attach(gf.Graph);
							// Brings the graph window forward once its new macro is attached.
							gf.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.Document);
							if (frmErrors != null)
							{
								frmErrors.ClearErrors();
							}
						}
						else
						{
							List<ScriptError> errs = lang.GetLastErrors();
							if (errs != null)
							{
								GetOutput(OutputForm.Targets.Compiler).WriteLine("Compile failed due to " + errs.Count + " error(s).");
								if (frmErrors == null)
								{
									CreateErrorList();
								}
								frmErrors.SetErrors(errs, gf.Document);
								MessageBox.Show("There were compile errors. See error list for details.", "Flexivert",
									MessageBoxButtons.OK, MessageBoxIcon.Warning);
								frmErrors.Activate();
								frmErrors.Focus();
							}
							else if (frmErrors != null)
							{
								GetOutput(OutputForm.Targets.Compiler).WriteLine("Compiled code generated no macro.");
								frmErrors.ClearErrors();
							}
						}
					}
					catch (Exception ex)
					{
						Error(ex.ToString());
					}
				}
				else
				{
					// Executes frmScript's contents, the quick script, which is the active content
					// in this branch.
					ExecuteScript(frmScript.Contents, true);
				}
			}
		}
		/// <summary>
		/// Replaces whatever the quick script held, recreating the window first if it was closed.
		/// </summary>
		internal void PasteNewScript(string script)
		{
			if (frmScript == null)
			{
				CreateQuickScript();
			}
			frmScript.Activate();
			frmScript.Focus();
			frmScript.Contents = script;
		}
		/// <summary>
		/// Layout is suspended around Show so the container performs one layout pass after the
		/// document is placed.
		/// </summary>
		internal void ShowDocument(ScriptForm doc)
		{
			dockCode.SuspendLayout();
			doc.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.Document);
			dockCode.ResumeLayout();
		}
		/// <summary>
		/// Must run after the importer and exporter dictionaries are filled, since the dialog
		/// filters are built from them once here.
		/// </summary>
		internal void LoadStorageManagers()
		{
			OFD.Filter = CreateFDFilter(ApplicationCore.Importers);
			SFD.Filter = CreateFDFilter(ApplicationCore.Exporters);
		}
		internal void RefreshProperties()
		{
			// Shows the active graph's selection in the grid. Nothing changes when either the
			// window or the graph is missing.
			if (frmProps != null && GetActiveGraphForm() != null)
			{
				frmProps.propertyGrid1.SelectedObjects = GetActiveGraphForm().SelectedObjects;
				frmProps.propertyGrid1.Refresh();
			}
		}
		/// <summary>
		/// Pushes the coordinate and control-point settings to every open graph and syncs the
		/// no-pause flag from the settings.
		/// </summary>
		internal void ApplySettings()
		{
			foreach (IDockableWindow win in dockCode.Documents)
			{
				if (win is GraphForm)
				{
					((GraphForm)win).ShowCoords(ApplicationCore.Settings.DisplayXY);
					((GraphForm)win).ShowControlPoints(ApplicationCore.Settings.EdgeDots);
				}
			}
			state.NoPauseChecked = ApplicationCore.Settings.NoPausing;
		}
		/// <summary>
		/// Backslashes in DisplayName form a menu path: "Search\Paths\Dijkstra" becomes Search &gt;
		/// Paths &gt; Dijkstra under Algorithms. A name without backslashes goes directly under the
		/// root menu. Algorithms go under mnuAlgorithms; all other plugins go under mnuGenerators
		/// and are cast to IGraphGenerator when clicked.
		/// </summary>
		internal void ApplyPlugin(IFlexivertPlugin fp)
		{
			string name = fp.DisplayName;
			string[] parts = name.Split('\\');
			ToolStripMenuItem parent = fp is IGraphAlgorithm ? mnuAlgorithms : mnuGenerators;
			for (int i = 0; i < parts.Length - 1; i++)
			{
				parent = FindSubMenu(parent, parts[i]);
			}
			ToolStripMenuItem mnuPlugin = new ToolStripMenuItem(parts[parts.Length - 1]);
			mnuPlugin.Tag = fp;
			mnuPlugin.Click += fp is IGraphAlgorithm ? new EventHandler(Algorithm_Click) : new EventHandler(Generator_Click);
			parent.DropDownItems.Add(mnuPlugin);
		}
		/// <summary>
		/// Only a graph that is itself the active document enables the buttons, not one reached
		/// through its script. A paused graph allows Pause (which resumes) only when PauseBreakable
		/// is set. A running graph allows it unless no-pause is checked.
		/// </summary>
		internal void UpdatePauseButtons()
		{
			GraphForm gf = null;
			if (dockCode.ActiveDocument is GraphForm)
			{
				gf = GetActiveGraphForm();
			}
			if (gf == null)
			{
				state.NoPauseEnabled = state.PauseEnabled = false;
			}
			else
			{
				state.PauseActive = gf.Paused;
				if (gf.Paused)
				{
					state.PauseEnabled = gf.PauseBreakable;
				}
				else
				{
					state.PauseEnabled = !state.NoPauseChecked;
				}
				state.NoPauseEnabled = true;
			}
			if (ButtonStateChanged != null)
			{
				ButtonStateChanged(state);
			}
		}
		/// <summary>
		/// An empty array, not null, clears the grid.
		/// </summary>
		internal void ClearProperties()
		{
			if (frmProps != null)
			{
				frmProps.propertyGrid1.SelectedObjects = new object[0];
			}
		}
		#endregion
		#endregion INTERNAL OPERATIONS
		#region External Events

		/// <summary>
		/// Occurs when status of items on the toolbar change.
		/// </summary>
		public event ApplicationButtonStateHandler ButtonStateChanged;

		#endregion External Events

		#region External Interface (IFlexivertApplication)

		/// <summary> Creates a new empty graph and adds it to the document tab list. </summary>
		/// <param name="gt"></param>
		public Graph CreateGraph(GraphTypes gt)
		{
			// Any type other than Directed, including Undirected, produces an undirected graph.
			// The new graph opens as an "Untitled Graph" tab with the language's default code and
			// is returned to the caller.
			Graph g;
			if (gt == GraphTypes.Directed)
			{
				g = new DirectedGraph(ApplicationCore.Default.CreateGraphFactory());
			}
			else
			{
				g = new UndirectedGraph(ApplicationCore.Default.CreateGraphFactory());
			}
			GraphForm gf = new GraphForm(g, ApplicationCore.DefaultLanguage.DefaultGraphCode);
			gf.Text = "Untitled Graph";
			gf.Show(dockCode, AIMS.Libraries.Forms.Docking.DockState.Document);
			return g;
		}
		/// <summary> Applies an algorithm to the active graph editor. </summary>
		/// <param name="alg"></param>
		public Graph ApplyAlgorithm(IGraphAlgorithm alg)
		{
            // Returns null without a graph. Otherwise it returns the active graph whether the
            // algorithm ran, was skipped or threw.
            GraphForm gf = GetActiveGraphForm();
			if (gf != null)
			{
				// Bitwise test: the algorithm runs when its target shares any flag with the graph
				// type. Exceptions from Apply are discarded.
				if ((alg.Target & gf.Graph.Type) != GraphTypes.None)
				{
					try
					{
						gf.Apply(alg);
					}
					catch
					{
					}
				}
                
                return gf.Graph;
			}
            return null;
		}
		/// <summary> Shows a simple alert message to the user.</summary>
		/// <param name="message">The message to show.</param>
		public void Alert(string message)
		{
			// The "Quick Script" caption is shared by Alert, Confirm and Prompt, the dialogs
			// scripts use.
			MessageBox.Show(message, "Quick Script");
		}
		/// <summary>
		/// Shows a confirmation prompt, and waits for the user response.
		/// </summary>
		/// <param name="message">The message to show.</param>
		/// <returns>True if the answer is 'Yes', false otherwise.</returns>
		public bool Confirm(string message)
		{
			return MessageBox.Show(message, "Quick Script", MessageBoxButtons.YesNo) == DialogResult.Yes;
		}
		/// <summary>
		/// Shows an input prompt, and waits for the user to enter a line.
		/// </summary>
		/// <param name="message">The query message to show.</param>
		/// <returns>A null value is returned if the user cancels the input.
		/// Otherwise the string entered by the user is returned.</returns>
		public string Prompt(string message)
		{
			// Starts with an empty input box.
			return InputForm.Show(message, "Quick Script", "");
		}
		/// <summary>
		/// Shows an error message.
		/// </summary>
		/// <param name="error">The error message to show.</param>
		public void Error(string error)
		{
			// GetOutput recreates the output window if it was closed, so frmOutput is set before
			// the next two lines use it.
			GetOutput(OutputForm.Targets.System).WriteLine(error);
			frmOutput.Activate();
			frmOutput.Focus();
		}
		/// <summary>
		/// Shows the print interface, and prints the current graph on the specified printer if requested.
		/// </summary>
		public void PrintDocument()
		{
			// The dialog starts from the document's current printer settings, and they are copied
			// back only on OK. Page drawing happens in printDoc_PrintPage.
			PD.PrinterSettings = printDoc.PrinterSettings;
			if (PD.ShowDialog(this) == DialogResult.OK)
			{
				printDoc.PrinterSettings = PD.PrinterSettings;
				printDoc.Print();
			}
		}
		/// <summary>
		/// Shows a specified floating window.
		/// </summary>
		/// <param name="window">One of the <see cref="FlexivertWindows">FlexivertWindows</see>.</param>
		public void ShowWindow(FlexivertWindows window)
		{
			// For each tool window, an open one is brought forward and a closed one is recreated.
			// Document opens the active graph's code document, and does nothing when no graph is
			// active.
			switch (window)
			{
				case FlexivertWindows.PropertyGrid:
					if (frmProps != null)
					{
						frmProps.Activate();
						frmProps.Focus();
					}
					else
					{
						CreatePropertiesForm();
					}
					break;
				case FlexivertWindows.ErrorList:
					if (frmErrors != null)
					{
						frmErrors.Activate();
						frmErrors.Focus();
					}
					else
					{
						CreateErrorList();
					}
					break;
				case FlexivertWindows.Scripting:
					if (frmScript != null)
					{
						frmScript.Activate();
						frmScript.Focus();
					}
					else
					{
						CreateQuickScript();
					}
					break;
				case FlexivertWindows.Document:
					GraphForm gf = GetActiveGraphForm();
					if (gf != null)
					{
						ShowDocument(gf.Document);
					}
					break;
				case FlexivertWindows.Output:
					if (frmOutput != null)
					{
						frmOutput.Activate();
						frmOutput.Focus();
					}
					else
					{
						CreateOutputWindow();
					}
					break;
			}
		}
		/// <summary>
		/// Executes a script and returns when finished.
		/// </summary>
		/// <param name="code">The code to execute.</param>
		public void ExecuteScript(string code)
		{
			// Scripts run this way get a generic alert on failure, not the error list.
			ExecuteScript(code, false);
		}
		/// <summary>
		/// Gets the plugin manager for the application.
		/// </summary>
		public IFVPluginManager PluginManager
		{
			get
			{
				return ApplicationCore.Default;
			}
		}
		/// <summary>
		/// Gets the write interface for the output console.
		/// </summary>
		public TextWriter Out
		{
			get
			{
				// Each read resets the output target to plugins and scripts before returning the
				// writer.
				return GetOutput(OutputForm.Targets.PluginsAndScripts);
			}
		}
		/// <summary>
		/// Gets the state of the window buttons.
		/// </summary>
		public ApplicationButtonState ButtonState
		{
			get
			{
				return state;
			}
		}
		#endregion External Interface (IFlexivertApplication)
		#region Event Handlers
		private void Algorithm_Click(object sender, EventArgs e)
		{
			// Only the active graph is used; nothing happens when none is open.
			GraphForm control = GetActiveGraphForm();
			if (control != null)
			{
				control.Show();
				IGraphAlgorithm alg = (IGraphAlgorithm)((ToolStripMenuItem)sender).Tag;
				// Here the match must be exact or the target must be All, unlike the bitwise test
				// in ApplyAlgorithm.
				if (control.Graph.Type == alg.Target || alg.Target == GraphTypes.All)
				{
					try
					{
						// A false result from Apply is reported as the window being busy with an
						// earlier task.
						if (!control.Apply(alg))
						{
							MessageBox.Show(this, "The graph window is busy working on a previous task.", "Flexivert",
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
					catch (Exception ex)
					{
						Error(ex.ToString());
						MessageBox.Show(this, "Plugin encountered an error and exited unexpectedly.", "Flexivert",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					MessageBox.Show(this, "Algorithm cannot be applied to this type of graph.", "Flexivert",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
		private void Generator_Click(object sender, EventArgs e)
		{
			GraphForm gf = GetActiveGraphForm();
			if (gf != null)
			{
				// The menu item's Tag holds the generator set by ApplyPlugin.
				gf.Insert((IGraphGenerator)((ToolStripMenuItem)sender).Tag);
			}
		}
        /// <summary>
        /// The menu is rebuilt on every open so it lists the current toolbars with their current
        /// visibility, followed by Customize.
        /// </summary>
        private void mnuToolbarContext_Opening(object sender, CancelEventArgs e)
        {
            mnuToolbarContext.Items.Clear();
			AddToToolbarContextMenu(toolStripContainer1.TopToolStripPanel);
			AddToToolbarContextMenu(toolStripContainer1.BottomToolStripPanel);
			AddToToolbarContextMenu(toolStripContainer1.LeftToolStripPanel);
			AddToToolbarContextMenu(toolStripContainer1.RightToolStripPanel);
			mnuToolbarContext.Items.Add(new ToolStripSeparator());
			mnuToolbarContext.Items.Add("Customize...", null, customizeToolStripMenuItem_Click);
        }
        private void RecentFile_Click(object sender, EventArgs args)
        {
			// The Tag holds the path stored when the recent menu was built. A missing file can be
			// dropped from the list on request; the Remove matches that exact stored string.
			string file = (string)((ToolStripItem)sender).Tag;
			if (!File.Exists(file))
			{
				if (MessageBox.Show("The file '" + file + "' cannot be opened. Do you want to remove the reference to it from the Recent list?",
					"Flexivert", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					ApplicationCore.RecentFiles.Remove(file);
				}
				return;
			}
			OpenFile(file);
        }
        /// <summary>
        /// Resumes the active document as a graph; the cast assumes a graph document is active.
        /// </summary>
        internal void btnPlay_Click(object sender, EventArgs e)
        {
			((GraphForm)dockCode.ActiveDocument).Resume();
		}
        internal void btnPause_Click(object sender, EventArgs e)
        {
			// PauseActive is the value last set by UpdatePauseButtons, so the button resumes a
			// paused graph and pauses a running one.
			if (state.PauseActive)
			{
				((GraphForm)dockCode.ActiveDocument).Resume();
			}
			else
			{
				((GraphForm)dockCode.ActiveDocument).Pause();
			}
        }
        internal void btnNoPause_Click(object sender, EventArgs e)
        {
			// The toggle is written to the settings so it persists, and the pause buttons are
			// recomputed from it.
			state.NoPauseChecked = !state.NoPauseChecked;
			ApplicationCore.Settings.NoPausing = state.NoPauseChecked;
			UpdatePauseButtons();
        }
        internal void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With the quick script active, Save stores it as a named script file instead of
            // saving a graph.
            if (dockCode.ActiveContent == frmScript)
            {
                string name = InputForm.Show("Please enter the name of the script.", "Save Script", "Untitled Script");
                if (name != null)
                {
                    // A name such as "Layout" maps to "scripts/Layout.fvs" in the application's
                    // folder. A cancelled prompt returns null and nothing is saved.
                    string fileName = ApplicationCore.GetFolderPath("scripts/" + name + ".fvs");
                    bool b = !File.Exists(fileName);
                    if (!b)
                    {
                        b = Confirm("A script with the specified name already exists.\nDo you want to replace the existing script?");
                    }
                    if (b)
                    {
                        StreamWriter sw = new StreamWriter(fileName);
                        sw.Write(frmScript.Contents);
                        sw.Close();
                        // A toolbar button for the saved script is added to the Scripts category.
                        ApplicationCore.ToolbarActions[ActionCategories.Scripts].Add(new ScriptToolButton(fileName));
                    }
                }
            }
            else
            {
                SaveFile(GetActiveGraphForm());
            }
        }
        internal void directedGraphToolStripMenuItem_Click(object sender, EventArgs e)
        {
			CreateGraph(GraphTypes.Directed);
        }
        internal void undirectedGraphToolStripMenuItem_Click(object sender, EventArgs e)
        {
			CreateGraph(GraphTypes.Undirected);
        }
        /// <summary>
        /// Clears whichever tool-window field matches the closed form, so the next use recreates
        /// that window.
        /// </summary>
        internal void frm_FormClosed(object sender, FormClosedEventArgs args)
        {
            if (sender == frmProps)
            {
                frmProps = null;
                return;
            }
            if (sender == frmErrors)
            {
                frmErrors = null;
                return;
            }
            if (sender == frmScript)
            {
                frmScript = null;
                return;
            }
            if (sender == frmOutput)
            {
                frmOutput = null;
            }
        }
        /// <summary>
        /// The open dialog allows multiple selection, and each chosen file goes through
        /// OpenFile(string) in turn.
        /// </summary>
        internal void OpenFile(object sender, EventArgs e)
        {
            if (OFD.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string fileName in OFD.FileNames)
                {
                    OpenFile(fileName);
                }
            }
        }
        /// <summary>
        /// Redraws the active graph, if there is one, after a grid edit.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object sender, EventArgs args)
        {
			GraphForm gf = GetActiveGraphForm();
			if (gf != null)
			{
				gf.InvalidatePlotting();
			}
        }
        /// <summary>
        /// Goes straight to the dialog even when the graph already has a file name.
        /// </summary>
        private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
			SaveFileAs(GetActiveGraphForm());
        }
        private void ExitToolsStripMenuItem_Click(object sender, EventArgs e)
        {
			// Closing raises FormClosing, which closes the documents first.
			Close();
        }
        private void CloseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Closes graph and script documents and leaves the docked tool windows open.
			foreach (IDockableWindow win in dockCode.Documents)
			{
				if (win is GraphForm || win is ScriptForm)
				{
					((AIMS.Libraries.Forms.Docking.DockableWindow)win).Close();
				}
			}
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
			new About().ShowDialog(this);
        }
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
			new SettingsForm().ShowDialog(this);
        }
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
			PrintDocument();
        }
        /// <summary>
        /// Draws the active graph with no offset and no control points on a single page. With no
        /// active graph, nothing is drawn.
        /// </summary>
        private void printDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
			if (GetActiveGraphForm() != null)
			{
				PlottingOptions opts = new PlottingOptions();
				opts.DX = opts.DY = 0;
				opts.ControlPoints = false;
				ApplicationCore.defaultPrintPlotter.Plot(GetActiveGraphForm().Graph, e.Graphics, opts);
				e.HasMorePages = false;
			}
        }
        /// <summary>
        /// Opens the help location with the system's default handler.
        /// </summary>
        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
			System.Diagnostics.Process.Start("http://help.example/docs/hlp");
        }
        /// <summary>
        /// Each dropped path goes through OpenFile, so scripts prompt to run and graphs open as
        /// tabs. The handler is attached to both the form and the dock container.
        /// </summary>
        private void FlexivertMain_DragDrop(object sender, DragEventArgs e)
        {
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			foreach (string file in files)
			{
				OpenFile(file);
			}
        }
        /// <summary>
        /// Only file drops are accepted; any other data shows the no-drop cursor.
        /// </summary>
        private void FlexivertMain_DragEnter(object sender, DragEventArgs e)
        {
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.All;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
        }
        /// <summary>
        /// Core initialization runs after the window is visible, and its failures go to the output
        /// window. Subscribers then get the button state with the no-pause flag read from the
        /// settings.
        /// </summary>
        private void FlexivertMain_Shown(object sender, EventArgs e)
        {
			try
			{
				ApplicationCore.InitializeApplication();
				state.NoPauseChecked = ApplicationCore.Settings.NoPausing;
				if (ButtonStateChanged != null)
				{
					ButtonStateChanged(state);
				}
			}
			catch (Exception ex)
			{
				Error(ex.ToString());
			}
        }
        /// <summary>
        /// Every tick, set to 1500 ms in InitializeComponent, drains all queued command lines and
        /// processes each with this window as the application.
        /// </summary>
        private void tmrCmd_Tick(object sender, EventArgs e)
        {
            while (FlexivertObject.HasData)
            {
				ApplicationCore.ProcessCommandLine(FlexivertObject.Next(), this);
			}
        }
        /// <summary>
        /// This overload is the one CreatePropertiesForm subscribes, since its argument type
        /// matches the grid's event exactly. An edit marks the graph unsaved and redraws it.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            GraphForm gf = GetActiveGraphForm();
            gf.SetSaved(false);
            gf.InvalidatePlotting();
        }
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        	ShowWindow(FlexivertWindows.PropertyGrid);
        }
        private void FlexivertMain_FormClosing(object sender, FormClosingEventArgs e)
        {
			// Each document is closed in turn. If one is still not disposed after Close,
			// application shutdown is cancelled and no further documents are closed.
			foreach (IDockableWindow c in dockCode.Documents)
			{
				AIMS.Libraries.Forms.Docking.DockableWindow win = (AIMS.Libraries.Forms.Docking.DockableWindow)c;
				win.Close();
				if (!win.IsDisposed)
				{
					e.Cancel = true;
					return;
				}
			}
        }
        private void mnuViewCode_Click(object sender, EventArgs e)
        {
        	ShowWindow(FlexivertWindows.Document);
        }
        /// <summary>
        /// The dock-state handlers below cast the active content. Their menu items are enabled only
        /// for dock states its DockableAreas allow, as set in dockCode_ActiveContentChanged.
        /// </summary>
        private void mnuWFloating_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.Float;
        }
        private void mnuWTabbed_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.Document;
        }
        private void mnuDockL_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockLeft;
        }
        private void mnuDockR_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockRight;
        }
        private void mnuDockT_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockTop;
        }
        private void mnuDockB_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockBottom;
        }
        private void mnuAHL_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockLeftAutoHide;
        }
        private void mnuAHR_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockRightAutoHide;
        }
        private void mnuAHT_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockTopAutoHide;
        }
        private void mnuAHB_Click(object sender, EventArgs e)
        {
			((AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent).DockState = AIMS.Libraries.Forms.Docking.DockState.DockBottomAutoHide;
        }
        /// <summary>
        /// Wired to both ActiveContentChanged and ActiveDocumentChanged. It recomputes compile,
        /// pause, graph, window-menu and save state, then raises ButtonStateChanged.
        /// </summary>
        private void dockCode_ActiveContentChanged(object sender, EventArgs e)
        {
			state.CompileEnabled = mnuCompile.Enabled = dockCode.ActiveContent is ScriptForm;
			UpdatePauseButtons();
			UpdateGraphButtons();
			if (dockCode.ActiveDocument is GraphForm)
			{
				mnuViewCode.Enabled = true;
			}
			else if (dockCode.ActiveDocument is ScriptForm)
			{
				// A script document has no graph selection to show, so the grid is emptied.
				if (frmProps != null)
				{
					frmProps.propertyGrid1.SelectedObjects = new object[0];
				}
				mnuViewCode.Enabled = false;
			}
			if (dockCode.ActiveContent is AIMS.Libraries.Forms.Docking.DockableWindow)
			{
				AIMS.Libraries.Forms.Docking.DockableWindow win = (AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent;
				AIMS.Libraries.Forms.Docking.DockAreas da = win.DockableAreas;
				mnuWFloating.Enabled = ((da & AIMS.Libraries.Forms.Docking.DockAreas.Float) != 0);
				mnuWTabbed.Enabled = ((da & AIMS.Libraries.Forms.Docking.DockAreas.Document) != 0);
				// The dock and auto-hide submenus open when any of the four sides is allowed; each
				// side item follows its own flag.
				mnuWDockable.Enabled = mnuWAutoHide.Enabled = ((da & (AIMS.Libraries.Forms.Docking.DockAreas.DockLeft |
					AIMS.Libraries.Forms.Docking.DockAreas.DockTop | AIMS.Libraries.Forms.Docking.DockAreas.DockRight |
					AIMS.Libraries.Forms.Docking.DockAreas.DockBottom)) != 0);
				mnuDockL.Enabled = mnuAHL.Enabled = ((da & AIMS.Libraries.Forms.Docking.DockAreas.DockLeft) != 0);
				mnuDockR.Enabled = mnuAHR.Enabled = ((da & AIMS.Libraries.Forms.Docking.DockAreas.DockRight) != 0);
				mnuDockT.Enabled = mnuAHT.Enabled = ((da & AIMS.Libraries.Forms.Docking.DockAreas.DockTop) != 0);
				mnuDockB.Enabled = mnuAHB.Enabled = ((da & AIMS.Libraries.Forms.Docking.DockAreas.DockBottom) != 0);
			}
			else
			{
				mnuWFloating.Enabled = false;
				mnuWTabbed.Enabled = false;
				mnuWDockable.Enabled = mnuWAutoHide.Enabled = false;
			}
            GraphForm gf = GetActiveGraphForm();
            if (gf != null)
            {
                printToolStripMenuItem.Enabled = true;
				state.SaveEnabled = true;
                // Compares array references, so the grid is refreshed only when it holds a
                // different array than the graph's selection.
                if ((dockCode.ActiveContent == gf && frmProps != null && frmProps.propertyGrid1.SelectedObjects != gf.SelectedObjects))
                {
                    RefreshProperties();
                }
            }
            else
            {
                printToolStripMenuItem.Enabled = false;
				state.SaveEnabled = false;
				ClearProperties();
            }
			// Order matters: Save As takes the graph-only value before it is widened to include
			// the quick script. With only the quick script active, Save As is off and Save is on.
			saveAsToolStripMenuItem.Enabled = state.SaveEnabled;
			state.SaveEnabled = state.SaveEnabled || dockCode.ActiveContent == frmScript;
			saveToolStripMenuItem.Enabled = state.SaveEnabled;
			if (ButtonStateChanged != null)
			{
				ButtonStateChanged(state);
			}
        }
        /// <summary>
        /// Check marks are set only when the menu opens, from the active window's current dock
        /// state.
        /// </summary>
        private void windowMenu_DropDownOpening(object sender, EventArgs e)
        {
            if (dockCode.ActiveContent is AIMS.Libraries.Forms.Docking.DockableWindow)
            {
                AIMS.Libraries.Forms.Docking.DockableWindow win = (AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent;
				mnuWFloating.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.Float;
				mnuWTabbed.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.Document;
            }
        }
        private void mnuWDockable_DropDownOpening(object sender, EventArgs e)
        {
            if (dockCode.ActiveContent is AIMS.Libraries.Forms.Docking.DockableWindow)
            {
                AIMS.Libraries.Forms.Docking.DockableWindow win = (AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent;
                mnuDockL.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockLeft;
                mnuDockR.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockRight;
                mnuDockT.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockTop;
                mnuDockB.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockBottom;
            }
        }
        private void mnuWAutoHide_DropDownOpening(object sender, EventArgs e)
        {
            if (dockCode.ActiveContent is AIMS.Libraries.Forms.Docking.DockableWindow)
            {
                AIMS.Libraries.Forms.Docking.DockableWindow win = (AIMS.Libraries.Forms.Docking.DockableWindow)dockCode.ActiveContent;
                mnuAHL.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockLeftAutoHide;
                mnuAHR.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockRightAutoHide;
                mnuAHT.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockTopAutoHide;
                mnuAHB.Checked = win.DockState == AIMS.Libraries.Forms.Docking.DockState.DockBottomAutoHide;
            }
        }
        private void errorListToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ShowWindow(FlexivertWindows.ErrorList);
        }
        private void quickScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ShowWindow(FlexivertWindows.Scripting);
        }
        private void toolbarItem_Click(object sender, EventArgs e)
        {
            // Checked still holds the state from before the click, so the strip's visibility
            // becomes its opposite. The menu is rebuilt on each open, which keeps the check marks
            // in step.
            ToolStrip ts = (ToolStrip)((ToolStripMenuItem)sender).Tag;
            ts.Visible = !((ToolStripMenuItem)sender).Checked;
        }
        /// <summary>
        /// Syncs the two display toggles with the settings and rebuilds the toolbar list on each
        /// open.
        /// </summary>
        private void viewMenu_DropDownOpening(object sender, EventArgs e)
        {
            edgeControlPointsToolStripMenuItem.Checked = ApplicationCore.Settings.EdgeDots;
            cursorCoordinatesToolStripMenuItem.Checked = ApplicationCore.Settings.DisplayXY;
            toolBarToolStripMenuItem.DropDownItems.Clear();
            AddToToolbarMenu(toolStripContainer1.TopToolStripPanel);
            AddToToolbarMenu(toolStripContainer1.BottomToolStripPanel);
            AddToToolbarMenu(toolStripContainer1.LeftToolStripPanel);
            AddToToolbarMenu(toolStripContainer1.RightToolStripPanel);
            toolBarToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            toolBarToolStripMenuItem.DropDownItems.Add("Customize...", null, customizeToolStripMenuItem_Click);
        }
        private void fileMenu_DropDownOpening(object sender, EventArgs e)
        {
            // At most six recent files are shown. The "&1 " prefix gives each entry a keyboard
            // mnemonic, and Tag keeps the bare path for RecentFile_Click.
            int c = Math.Min(6, ApplicationCore.RecentFiles.Count);
            mnuRecentGraphs.DropDownItems.Clear();
            mnuRecentGraphs.Enabled = c > 0;
            for (int i = 0; i < c; i++)
            {
                ToolStripItem tsi = mnuRecentGraphs.DropDownItems.Add("&" + (i + 1) + " " + ApplicationCore.RecentFiles[i]);
                tsi.Tag = ApplicationCore.RecentFiles[i];
				tsi.Click += RecentFile_Click;
            }
        }
        private void customizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toolbars are re-rendered after the modal customize dialog closes, so changes made
            // there appear.
            new CustomizeForm().ShowDialog();
            ApplicationCore.ToolbarManager.RenderToolStrip(toolStripContainer1);
        }
        private void outputToolStripMenuItem_Click(object sender, EventArgs e)
        {
			ShowWindow(FlexivertWindows.Output);
        }
        private void mnuDoc_Click(object sender, EventArgs e)
        {
			System.Diagnostics.Process.Start("http://help.example/docs/lib");
        }
        private void edgeControlPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Flips the setting and pushes it to every open graph through ApplySettings.
			ApplicationCore.Settings.EdgeDots = !ApplicationCore.Settings.EdgeDots;
			ApplySettings();
		}
		private void cursorCoordinatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ApplicationCore.Settings.DisplayXY = !ApplicationCore.Settings.DisplayXY;
			ApplySettings();
		}
		/// <summary>
		/// One handler serves all three selection items; any sender other than Select All or Select
		/// None inverts the selection.
		/// </summary>
		private void selectEditItems_Click(object sender, EventArgs e)
		{
			GraphForm gf = GetActiveGraphForm();
			if (gf != null)
			{
				if (sender == selectAllToolStripMenuItem)
				{
					gf.SelectAll(true);
				}
				else if (sender == selectNoneToolStripMenuItem)
				{
					gf.SelectAll(false);
				}
				else
				{
					gf.SelectInvert();
				}
			}
		}
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
			GraphForm gf = GetActiveGraphForm();
			if (gf != null)
			{
				gf.DeleteSelected();
			}
        }
        #endregion Event Handlers

		#region Windows Form Designer generated code

		private IContainer components;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripStatusLabel toolStripStatusLabel;
		/// <summary>
		/// Set to multiselect in InitializeComponent; its filter comes from LoadStorageManagers.
		/// </summary>
		private OpenFileDialog OFD;
		private SaveFileDialog SFD;
		private ToolStripButton toolStripButton1;
		private PrintDialog PD;
		private System.Drawing.Printing.PrintDocument printDoc;
		/// <summary>
		/// Polls for queued command lines; see tmrCmd_Tick.
		/// </summary>
		private Timer tmrCmd;
		/// <summary>
		/// Hosts every document and tool window; its active content drives most menu state.
		/// </summary>
		private DockContainer dockCode;
		private ToolStripMenuItem fileMenu;
		private ToolStripMenuItem newToolStripMenuItem;
		private ToolStripMenuItem directedGraphToolStripMenuItem;
		private ToolStripMenuItem undirectedGraphToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripMenuItem saveAsToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem printToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem toolsMenu;
		private ToolStripMenuItem mnuCompile;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripMenuItem optionsToolStripMenuItem;
		private ToolStripMenuItem viewMenu;
		private ToolStripMenuItem propertiesToolStripMenuItem;
		private ToolStripMenuItem windowMenu;
		private ToolStripMenuItem closeAllToolStripMenuItem;
		private ToolStripMenuItem helpMenu;
		private ToolStripMenuItem contentsToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator8;
		private ToolStripMenuItem aboutToolStripMenuItem;
		private ToolStripMenuItem mnuWFloating;
		private ToolStripMenuItem mnuWDockable;
		private ToolStripMenuItem mnuWTabbed;
		private ToolStripSeparator toolStripSeparator9;
		private ToolStripMenuItem mnuViewCode;
		private ToolStripSeparator toolStripSeparator10;
		private ToolStripMenuItem mnuWAutoHide;
		private ToolStripMenuItem mnuDockL;
		private ToolStripMenuItem mnuDockR;
		private ToolStripMenuItem mnuDockT;
		private ToolStripMenuItem mnuDockB;
		private ToolStripMenuItem mnuAHL;
		private ToolStripMenuItem mnuAHR;
		private ToolStripMenuItem mnuAHT;
		private ToolStripMenuItem mnuAHB;
		public ToolStripMenuItem mnuDoc;
		private MenuStrip menuStrip1;
		internal ToolStripMenuItem toolBarToolStripMenuItem;
		internal ContextMenuStrip mnuToolbarContext;
		private ToolStripMenuItem errorListToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator11;
		private ToolStripMenuItem quickScriptToolStripMenuItem;
		internal ToolStripContainer toolStripContainer1;
		private ToolStripMenuItem toolbarListToolStripMenuItem;
		public ToolStripMenuItem mnuRecentGraphs;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripMenuItem customizeToolStripMenuItem;
		private ToolStripMenuItem outputToolStripMenuItem;
		private ToolStripMenuItem graphToolStripMenuItem;
		internal ToolStripMenuItem mnuAlgorithms;
		private ToolStripMenuItem mnuGenerators;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem edgeControlPointsToolStripMenuItem;
		private ToolStripMenuItem mnuEdit;
		private ToolStripMenuItem selectAllToolStripMenuItem;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator12;
		private ToolStripMenuItem selectNoneToolStripMenuItem;
		private ToolStripMenuItem invertSelectionToolStripMenuItem;
		private ToolStripMenuItem cursorCoordinatesToolStripMenuItem;

		protected override void Dispose(bool disposing)
		{
			// Disposes designer components such as the timer and context menu before the base form
			// is disposed.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup. Both active-content and active-document changes go to one handler, file
		/// drops are accepted by both the form and the dock container, and the toolbar context menu
		/// is attached to all four toolbar panels.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FlexivertMain));
			this.toolStripContainer1 = new ToolStripContainer();
			this.mnuToolbarContext = new ContextMenuStrip(this.components);
			this.toolbarListToolStripMenuItem = new ToolStripMenuItem();
			this.dockCode = new DockContainer();
			this.menuStrip1 = new MenuStrip();
			this.fileMenu = new ToolStripMenuItem();
			this.newToolStripMenuItem = new ToolStripMenuItem();
			this.directedGraphToolStripMenuItem = new ToolStripMenuItem();
			this.undirectedGraphToolStripMenuItem = new ToolStripMenuItem();
			this.openToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.saveToolStripMenuItem = new ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this.printToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator5 = new ToolStripSeparator();
			this.mnuRecentGraphs = new ToolStripMenuItem();
			this.toolStripSeparator7 = new ToolStripSeparator();
			this.exitToolStripMenuItem = new ToolStripMenuItem();
			this.mnuEdit = new ToolStripMenuItem();
			this.deleteToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator12 = new ToolStripSeparator();
			this.selectAllToolStripMenuItem = new ToolStripMenuItem();
			this.selectNoneToolStripMenuItem = new ToolStripMenuItem();
			this.invertSelectionToolStripMenuItem = new ToolStripMenuItem();
			this.graphToolStripMenuItem = new ToolStripMenuItem();
			this.mnuAlgorithms = new ToolStripMenuItem();
			this.mnuGenerators = new ToolStripMenuItem();
			this.viewMenu = new ToolStripMenuItem();
			this.mnuViewCode = new ToolStripMenuItem();
			this.toolStripSeparator10 = new ToolStripSeparator();
			this.propertiesToolStripMenuItem = new ToolStripMenuItem();
			this.errorListToolStripMenuItem = new ToolStripMenuItem();
			this.quickScriptToolStripMenuItem = new ToolStripMenuItem();
			this.outputToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator11 = new ToolStripSeparator();
			this.edgeControlPointsToolStripMenuItem = new ToolStripMenuItem();
			this.cursorCoordinatesToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.toolBarToolStripMenuItem = new ToolStripMenuItem();
			this.toolsMenu = new ToolStripMenuItem();
			this.mnuCompile = new ToolStripMenuItem();
			this.toolStripSeparator6 = new ToolStripSeparator();
			this.optionsToolStripMenuItem = new ToolStripMenuItem();
			this.customizeToolStripMenuItem = new ToolStripMenuItem();
			this.windowMenu = new ToolStripMenuItem();
			this.mnuWFloating = new ToolStripMenuItem();
			this.mnuWDockable = new ToolStripMenuItem();
			this.mnuDockL = new ToolStripMenuItem();
			this.mnuDockR = new ToolStripMenuItem();
			this.mnuDockT = new ToolStripMenuItem();
			this.mnuDockB = new ToolStripMenuItem();
			this.mnuWTabbed = new ToolStripMenuItem();
			this.mnuWAutoHide = new ToolStripMenuItem();
			this.mnuAHL = new ToolStripMenuItem();
			this.mnuAHR = new ToolStripMenuItem();
			this.mnuAHT = new ToolStripMenuItem();
			this.mnuAHB = new ToolStripMenuItem();
			this.toolStripSeparator9 = new ToolStripSeparator();
			this.closeAllToolStripMenuItem = new ToolStripMenuItem();
			this.helpMenu = new ToolStripMenuItem();
			this.contentsToolStripMenuItem = new ToolStripMenuItem();
			this.mnuDoc = new ToolStripMenuItem();
			this.toolStripSeparator8 = new ToolStripSeparator();
			this.aboutToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripButton1 = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripStatusLabel = new ToolStripStatusLabel();
			this.OFD = new OpenFileDialog();
			this.SFD = new SaveFileDialog();
			this.PD = new PrintDialog();
			this.printDoc = new System.Drawing.Printing.PrintDocument();
			this.tmrCmd = new Timer(this.components);
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.mnuToolbarContext.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanel.ContextMenuStrip = this.mnuToolbarContext;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.dockCode);
			resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
			resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
			this.toolStripContainer1.LeftToolStripPanel.ContextMenuStrip = this.mnuToolbarContext;
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanel.ContextMenuStrip = this.mnuToolbarContext;
			this.toolStripContainer1.TopToolStripPanel.ContextMenuStrip = this.mnuToolbarContext;
			// 
			// mnuToolbarContext
			// 
			this.mnuToolbarContext.Items.AddRange(new ToolStripItem[] {
				this.toolbarListToolStripMenuItem});
			this.mnuToolbarContext.Name = "mnuToolbarContext";
			resources.ApplyResources(this.mnuToolbarContext, "mnuToolbarContext");
			this.mnuToolbarContext.Opening += new CancelEventHandler(this.mnuToolbarContext_Opening);
			// 
			// toolbarListToolStripMenuItem
			// 
			this.toolbarListToolStripMenuItem.Name = "toolbarListToolStripMenuItem";
			resources.ApplyResources(this.toolbarListToolStripMenuItem, "toolbarListToolStripMenuItem");
			// 
			// dockCode
			// 
			this.dockCode.ActiveAutoHideContent = null;
			this.dockCode.AllowDrop = true;
			this.dockCode.BackColor = Color.FromArgb(228, 234, 245);
			resources.ApplyResources(this.dockCode, "dockCode");
			this.dockCode.DocumentStyle = DocumentStyles.DockingWindow;
			this.dockCode.Name = "dockCode";
			this.dockCode.ActiveContentChanged += new EventHandler(this.dockCode_ActiveContentChanged);
			this.dockCode.DragDrop += new DragEventHandler(this.FlexivertMain_DragDrop);
			this.dockCode.ActiveDocumentChanged += new EventHandler(this.dockCode_ActiveContentChanged);
			this.dockCode.DragEnter += new DragEventHandler(this.FlexivertMain_DragEnter);
			// 
			// menuStrip1
			// 
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
				this.fileMenu,
				this.mnuEdit,
				this.graphToolStripMenuItem,
				this.viewMenu,
				this.toolsMenu,
				this.windowMenu,
				this.helpMenu});
			this.menuStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.menuStrip1.MdiWindowListItem = this.windowMenu;
			this.menuStrip1.Name = "menuStrip1";
			// 
			// fileMenu
			// 
			this.fileMenu.DropDownItems.AddRange(new ToolStripItem[] {
				this.newToolStripMenuItem,
				this.openToolStripMenuItem,
				this.toolStripSeparator3,
				this.saveToolStripMenuItem,
				this.saveAsToolStripMenuItem,
				this.toolStripSeparator4,
				this.printToolStripMenuItem,
				this.toolStripSeparator5,
				this.mnuRecentGraphs,
				this.toolStripSeparator7,
				this.exitToolStripMenuItem});
			resources.ApplyResources(this.fileMenu, "fileMenu");
			this.fileMenu.Name = "fileMenu";
			this.fileMenu.DropDownOpening += new EventHandler(this.fileMenu_DropDownOpening);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.directedGraphToolStripMenuItem,
				this.undirectedGraphToolStripMenuItem});
			resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			// 
			// directedGraphToolStripMenuItem
			// 
			resources.ApplyResources(this.directedGraphToolStripMenuItem, "directedGraphToolStripMenuItem");
			this.directedGraphToolStripMenuItem.Name = "directedGraphToolStripMenuItem";
			this.directedGraphToolStripMenuItem.Click += new EventHandler(this.directedGraphToolStripMenuItem_Click);
			// 
			// undirectedGraphToolStripMenuItem
			// 
			resources.ApplyResources(this.undirectedGraphToolStripMenuItem, "undirectedGraphToolStripMenuItem");
			this.undirectedGraphToolStripMenuItem.Name = "undirectedGraphToolStripMenuItem";
			this.undirectedGraphToolStripMenuItem.Click += new EventHandler(this.undirectedGraphToolStripMenuItem_Click);
			// 
			// openToolStripMenuItem
			// 
			resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Click += new EventHandler(this.OpenFile);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// saveToolStripMenuItem
			// 
			resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Click += new EventHandler(this.SaveAsToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// printToolStripMenuItem
			// 
			resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			this.printToolStripMenuItem.Click += new EventHandler(this.printToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// mnuRecentGraphs
			// 
			this.mnuRecentGraphs.Name = "mnuRecentGraphs";
			resources.ApplyResources(this.mnuRecentGraphs, "mnuRecentGraphs");
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new EventHandler(this.ExitToolsStripMenuItem_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.DropDownItems.AddRange(new ToolStripItem[] {
				this.deleteToolStripMenuItem,
				this.toolStripSeparator12,
				this.selectAllToolStripMenuItem,
				this.selectNoneToolStripMenuItem,
				this.invertSelectionToolStripMenuItem});
			this.mnuEdit.Name = "mnuEdit";
			resources.ApplyResources(this.mnuEdit, "mnuEdit");
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
			this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
			// 
			// selectAllToolStripMenuItem
			// 
			this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
			resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
			this.selectAllToolStripMenuItem.Click += new EventHandler(this.selectEditItems_Click);
			// 
			// selectNoneToolStripMenuItem
			// 
			this.selectNoneToolStripMenuItem.Name = "selectNoneToolStripMenuItem";
			resources.ApplyResources(this.selectNoneToolStripMenuItem, "selectNoneToolStripMenuItem");
			this.selectNoneToolStripMenuItem.Click += new EventHandler(this.selectEditItems_Click);
			// 
			// invertSelectionToolStripMenuItem
			// 
			this.invertSelectionToolStripMenuItem.Name = "invertSelectionToolStripMenuItem";
			resources.ApplyResources(this.invertSelectionToolStripMenuItem, "invertSelectionToolStripMenuItem");
			this.invertSelectionToolStripMenuItem.Click += new EventHandler(this.selectEditItems_Click);
			// 
			// graphToolStripMenuItem
			// 
			this.graphToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.mnuAlgorithms,
				this.mnuGenerators});
			this.graphToolStripMenuItem.Name = "graphToolStripMenuItem";
			resources.ApplyResources(this.graphToolStripMenuItem, "graphToolStripMenuItem");
			// 
			// mnuAlgorithms
			// 
			this.mnuAlgorithms.Name = "mnuAlgorithms";
			resources.ApplyResources(this.mnuAlgorithms, "mnuAlgorithms");
			// 
			// mnuGenerators
			// 
			this.mnuGenerators.Name = "mnuGenerators";
			resources.ApplyResources(this.mnuGenerators, "mnuGenerators");
			// 
			// viewMenu
			// 
			this.viewMenu.DropDownItems.AddRange(new ToolStripItem[] {
				this.mnuViewCode,
				this.toolStripSeparator10,
				this.propertiesToolStripMenuItem,
				this.errorListToolStripMenuItem,
				this.quickScriptToolStripMenuItem,
				this.outputToolStripMenuItem,
				this.toolStripSeparator11,
				this.edgeControlPointsToolStripMenuItem,
				this.cursorCoordinatesToolStripMenuItem,
				this.toolStripSeparator2,
				this.toolBarToolStripMenuItem});
			this.viewMenu.Name = "viewMenu";
			resources.ApplyResources(this.viewMenu, "viewMenu");
			this.viewMenu.DropDownOpening += new EventHandler(this.viewMenu_DropDownOpening);
			// 
			// mnuViewCode
			// 
			resources.ApplyResources(this.mnuViewCode, "mnuViewCode");
			this.mnuViewCode.Name = "mnuViewCode";
			this.mnuViewCode.Click += new EventHandler(this.mnuViewCode_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
			// 
			// propertiesToolStripMenuItem
			// 
			resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
			this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
			this.propertiesToolStripMenuItem.Click += new EventHandler(this.propertiesToolStripMenuItem_Click);
			// 
			// errorListToolStripMenuItem
			// 
			resources.ApplyResources(this.errorListToolStripMenuItem, "errorListToolStripMenuItem");
			this.errorListToolStripMenuItem.Name = "errorListToolStripMenuItem";
			this.errorListToolStripMenuItem.Click += new EventHandler(this.errorListToolStripMenuItem_Click);
			// 
			// quickScriptToolStripMenuItem
			// 
			resources.ApplyResources(this.quickScriptToolStripMenuItem, "quickScriptToolStripMenuItem");
			this.quickScriptToolStripMenuItem.Name = "quickScriptToolStripMenuItem";
			this.quickScriptToolStripMenuItem.Click += new EventHandler(this.quickScriptToolStripMenuItem_Click);
			// 
			// outputToolStripMenuItem
			// 
			resources.ApplyResources(this.outputToolStripMenuItem, "outputToolStripMenuItem");
			this.outputToolStripMenuItem.Name = "outputToolStripMenuItem";
			this.outputToolStripMenuItem.Click += new EventHandler(this.outputToolStripMenuItem_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
			// 
			// edgeControlPointsToolStripMenuItem
			// 
			this.edgeControlPointsToolStripMenuItem.Name = "edgeControlPointsToolStripMenuItem";
			resources.ApplyResources(this.edgeControlPointsToolStripMenuItem, "edgeControlPointsToolStripMenuItem");
			this.edgeControlPointsToolStripMenuItem.Click += new EventHandler(this.edgeControlPointsToolStripMenuItem_Click);
			// 
			// cursorCoordinatesToolStripMenuItem
			// 
			this.cursorCoordinatesToolStripMenuItem.Name = "cursorCoordinatesToolStripMenuItem";
			resources.ApplyResources(this.cursorCoordinatesToolStripMenuItem, "cursorCoordinatesToolStripMenuItem");
			this.cursorCoordinatesToolStripMenuItem.Click += new EventHandler(this.cursorCoordinatesToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// toolBarToolStripMenuItem
			// 
			this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
			resources.ApplyResources(this.toolBarToolStripMenuItem, "toolBarToolStripMenuItem");
			// 
			// toolsMenu
			// 
			this.toolsMenu.DropDownItems.AddRange(new ToolStripItem[] {
				this.mnuCompile,
				this.toolStripSeparator6,
				this.optionsToolStripMenuItem,
				this.customizeToolStripMenuItem});
			this.toolsMenu.Name = "toolsMenu";
			resources.ApplyResources(this.toolsMenu, "toolsMenu");
			// 
			// mnuCompile
			// 
			resources.ApplyResources(this.mnuCompile, "mnuCompile");
			this.mnuCompile.Name = "mnuCompile";
			this.mnuCompile.Click += new EventHandler(this.mnuCompile_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
			this.optionsToolStripMenuItem.Click += new EventHandler(this.optionsToolStripMenuItem_Click);
			// 
			// customizeToolStripMenuItem
			// 
			this.customizeToolStripMenuItem.Name = "customizeToolStripMenuItem";
			resources.ApplyResources(this.customizeToolStripMenuItem, "customizeToolStripMenuItem");
			this.customizeToolStripMenuItem.Click += new EventHandler(this.customizeToolStripMenuItem_Click);
			// 
			// windowMenu
			// 
			this.windowMenu.DropDownItems.AddRange(new ToolStripItem[] {
				this.mnuWFloating,
				this.mnuWDockable,
				this.mnuWTabbed,
				this.mnuWAutoHide,
				this.toolStripSeparator9,
				this.closeAllToolStripMenuItem});
			this.windowMenu.Name = "windowMenu";
			resources.ApplyResources(this.windowMenu, "windowMenu");
			this.windowMenu.DropDownOpening += new EventHandler(this.windowMenu_DropDownOpening);
			// 
			// mnuWFloating
			// 
			this.mnuWFloating.Name = "mnuWFloating";
			resources.ApplyResources(this.mnuWFloating, "mnuWFloating");
			this.mnuWFloating.Click += new EventHandler(this.mnuWFloating_Click);
			// 
			// mnuWDockable
			// 
			this.mnuWDockable.DropDownItems.AddRange(new ToolStripItem[] {
				this.mnuDockL,
				this.mnuDockR,
				this.mnuDockT,
				this.mnuDockB});
			this.mnuWDockable.Name = "mnuWDockable";
			resources.ApplyResources(this.mnuWDockable, "mnuWDockable");
			this.mnuWDockable.DropDownOpening += new EventHandler(this.mnuWDockable_DropDownOpening);
			// 
			// mnuDockL
			// 
			this.mnuDockL.Name = "mnuDockL";
			resources.ApplyResources(this.mnuDockL, "mnuDockL");
			this.mnuDockL.Click += new EventHandler(this.mnuDockL_Click);
			// 
			// mnuDockR
			// 
			this.mnuDockR.Name = "mnuDockR";
			resources.ApplyResources(this.mnuDockR, "mnuDockR");
			this.mnuDockR.Click += new EventHandler(this.mnuDockR_Click);
			// 
			// mnuDockT
			// 
			this.mnuDockT.Name = "mnuDockT";
			resources.ApplyResources(this.mnuDockT, "mnuDockT");
			this.mnuDockT.Click += new EventHandler(this.mnuDockT_Click);
			// 
			// mnuDockB
			// 
			this.mnuDockB.Name = "mnuDockB";
			resources.ApplyResources(this.mnuDockB, "mnuDockB");
			this.mnuDockB.Click += new EventHandler(this.mnuDockB_Click);
			// 
			// mnuWTabbed
			// 
			this.mnuWTabbed.Name = "mnuWTabbed";
			resources.ApplyResources(this.mnuWTabbed, "mnuWTabbed");
			this.mnuWTabbed.Click += new EventHandler(this.mnuWTabbed_Click);
			// 
			// mnuWAutoHide
			// 
			this.mnuWAutoHide.DropDownItems.AddRange(new ToolStripItem[] {
				this.mnuAHL,
				this.mnuAHR,
				this.mnuAHT,
				this.mnuAHB});
			this.mnuWAutoHide.Name = "mnuWAutoHide";
			resources.ApplyResources(this.mnuWAutoHide, "mnuWAutoHide");
			this.mnuWAutoHide.DropDownOpening += new EventHandler(this.mnuWAutoHide_DropDownOpening);
			// 
			// mnuAHL
			// 
			this.mnuAHL.Name = "mnuAHL";
			resources.ApplyResources(this.mnuAHL, "mnuAHL");
			this.mnuAHL.Click += new EventHandler(this.mnuAHL_Click);
			// 
			// mnuAHR
			// 
			this.mnuAHR.Name = "mnuAHR";
			resources.ApplyResources(this.mnuAHR, "mnuAHR");
			this.mnuAHR.Click += new EventHandler(this.mnuAHR_Click);
			// 
			// mnuAHT
			// 
			this.mnuAHT.Name = "mnuAHT";
			resources.ApplyResources(this.mnuAHT, "mnuAHT");
			this.mnuAHT.Click += new EventHandler(this.mnuAHT_Click);
			// 
			// mnuAHB
			// 
			this.mnuAHB.Name = "mnuAHB";
			resources.ApplyResources(this.mnuAHB, "mnuAHB");
			this.mnuAHB.Click += new EventHandler(this.mnuAHB_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
			// 
			// closeAllToolStripMenuItem
			// 
			this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
			resources.ApplyResources(this.closeAllToolStripMenuItem, "closeAllToolStripMenuItem");
			this.closeAllToolStripMenuItem.Click += new EventHandler(this.CloseAllToolStripMenuItem_Click);
			// 
			// helpMenu
			// 
			this.helpMenu.DropDownItems.AddRange(new ToolStripItem[] {
				this.contentsToolStripMenuItem,
				this.mnuDoc,
				this.toolStripSeparator8,
				this.aboutToolStripMenuItem});
			this.helpMenu.Name = "helpMenu";
			resources.ApplyResources(this.helpMenu, "helpMenu");
			// 
			// contentsToolStripMenuItem
			// 
			this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
			resources.ApplyResources(this.contentsToolStripMenuItem, "contentsToolStripMenuItem");
			this.contentsToolStripMenuItem.Click += new EventHandler(this.contentsToolStripMenuItem_Click);
			// 
			// mnuDoc
			// 
			this.mnuDoc.Name = "mnuDoc";
			resources.ApplyResources(this.mnuDoc, "mnuDoc");
			this.mnuDoc.Click += new EventHandler(this.mnuDoc_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
			this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.Name = "toolStripButton1";
			resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripStatusLabel
			// 
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
			// 
			// OFD
			// 
			this.OFD.Multiselect = true;
			this.OFD.RestoreDirectory = true;
			// 
			// SFD
			// 
			this.SFD.RestoreDirectory = true;
			// 
			// PD
			// 
			this.PD.UseEXDialog = true;
			// 
			// printDoc
			// 
			this.printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDoc_PrintPage);
			// 
			// tmrCmd
			// 
			this.tmrCmd.Enabled = true;
			this.tmrCmd.Interval = 1500;
			this.tmrCmd.Tick += new EventHandler(this.tmrCmd_Tick);
			// 
			// FlexivertMain
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(224, 224, 224);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = global::Flexivert.Properties.Resources.icnMain;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "FlexivertMain";
			this.SizeGripStyle = SizeGripStyle.Show;
			this.Shown += new EventHandler(this.FlexivertMain_Shown);
			this.DragDrop += new DragEventHandler(this.FlexivertMain_DragDrop);
			this.DragEnter += new DragEventHandler(this.FlexivertMain_DragEnter);
			this.FormClosing += new FormClosingEventHandler(this.FlexivertMain_FormClosing);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.mnuToolbarContext.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
