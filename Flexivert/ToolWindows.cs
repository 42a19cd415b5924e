/*
 * Keeps a log window with one text buffer per source and shows the chosen buffer, shows a property
 * grid for the main window or for an algorithm's report, and runs a dialog that edits the
 * toolbars' entries. Text written through Writer may come from any thread: it is reposted to the
 * UI thread, added to the buffer of the target current at write time, and echoed into the box only
 * if that target is shown. In the dialog, choosing a category fills the action list, and choosing
 * a toolbar fills the button list. Dropping an action adds a clone to the chosen toolbar, and
 * Remove deletes the selected button. After either change the button list is rebuilt from the
 * toolbar's items.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AIMS.Libraries.Forms.Docking;
using Flexivert.Plugins;
using Flexivert.UI;

namespace Flexivert
{
    /// <summary>
    /// The Output window: one text for each target, the chosen one shown.
    /// </summary>
    class OutputForm : DockableWindow
    {
        /// <summary>
        /// The values double as indexes into texts and into cbTarget's items, so their order must
        /// match both the three buffers and the three item strings.
        /// </summary>
        public enum Targets
        {
            System,
            Compiler,
            PluginsAndScripts
        }

        /// <summary>
        /// Holds everything written per target, indexed by (int)Targets, so switching targets can
        /// refill the box with text written while another target was shown.
        /// </summary>
        readonly StringBuilder[] texts = { new StringBuilder(), new StringBuilder(), new StringBuilder() };
        readonly ToolStripComboBox cbTarget = new ToolStripComboBox();
        readonly TextBox txtOutput = new TextBox();
        readonly TextWriter writer;
        /// <summary>
        /// Volatile because OutputWriter reads it from whatever thread writes, while the UI thread
        /// sets it.
        /// </summary>
        volatile Targets target;

        public OutputForm()
        {
            Text = "Output";
            Icon = Properties.Resources.Output;
            writer = new OutputWriter(this);
            txtOutput.Multiline = true;
            txtOutput.ReadOnly = true;
            txtOutput.ScrollBars = ScrollBars.Both;
            txtOutput.WordWrap = false;
            txtOutput.Dock = DockStyle.Fill;
            cbTarget.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTarget.Items.AddRange(new object[] { "System", "Compiler", "Plug-ins and Scripts" });
            // Casts the item index straight to Targets, which holds only while the items above
            // stay in enum order.
            cbTarget.SelectedIndexChanged += delegate { Target = (Targets)cbTarget.SelectedIndex; };
            ToolStrip bar = new ToolStrip();
            bar.Items.AddRange(new ToolStripItem[] { new ToolStripLabel("Show output from:"), cbTarget,
                new ToolStripButton("Clear", Properties.Resources.ClearOutput, delegate { texts[(int)target].Length = 0; txtOutput.Clear(); }) });
            Controls.Add(txtOutput);
            Controls.Add(bar);
            // Selects combo item 0 and fills the box from the still empty System buffer.
            Target = Targets.System;
        }

        /// <summary>
        /// The text shown, and the one the writer writes to.
        /// </summary>
        public Targets Target
        {
            get { return target; }
            set
            {
                target = value;
                // Skips the assignment when the combo already shows this target, as it does when
                // the change came from the combo itself.
                if (cbTarget.SelectedIndex != (int)value)
                    cbTarget.SelectedIndex = (int)value;
                // Replaces the whole box rather than appending; switching to Compiler shows every
                // compiler line so far, including those written while System was shown.
                txtOutput.Text = texts[(int)value].ToString();
            }
        }

        /// <summary>
        /// Plug-ins and scripts may write from a worker thread.
        /// </summary>
        public TextWriter Writer
        {
            get { return writer; }
        }

        /// <summary>
        /// Buffers and the box are touched only on the UI thread. A call from another thread is
        /// posted with BeginInvoke and returns without waiting, so a plug-in's worker never blocks
        /// on the window.
        /// </summary>
        void Append(Targets t, string s)
        {
            // Writes that arrive after the window is disposed, including posted ones, are dropped.
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                // The posted call carries the t captured here, so the text goes to the target that
                // was current when it was written, even if the user switches before it runs.
                BeginInvoke(new Action(delegate { Append(t, s); }));
                return;
            }
            texts[(int)t].Append(s);
            if (t == target)
                txtOutput.AppendText(s);
        }

        /// <summary>
        /// Base TextWriter overloads that are not overridden here funnel into Write(char), which
        /// forwards a one-character string. Each such write is a separate Append.
        /// </summary>
        class OutputWriter : TextWriter
        {
            readonly OutputForm form;

            public OutputWriter(OutputForm form)
            {
                this.form = form;
                // CRLF is the line break a multiline TextBox shows as a new line.
                NewLine = "\r\n";
            }

            public override Encoding Encoding
            {
                // Only reported: text is kept as .NET strings and never encoded.
                get { return Encoding.Unicode; }
            }

            public override void Write(char value)
            {
                Write(value.ToString());
            }

            public override void Write(string value)
            {
                // Reads the form's target at the moment of writing, not when the writer was made.
                form.Append(form.target, value);
            }
        }
    }

    /// <summary>
    /// A property grid: the main Properties window, or an algorithm's report in a window of its own.
    /// </summary>
    class PropertiesForm : DockableWindow
    {
        internal PropertyGrid propertyGrid1 = new PropertyGrid();

        public PropertiesForm(FlexivertWindows window)
        {
            Text = "Properties";
            propertyGrid1.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid1);
        }

        /// <summary>
        /// Reuses the first constructor for the grid setup, then renames and sizes the window; the
        /// grid lists the report's public properties.
        /// </summary>
        public PropertiesForm(IGraphReport report) : this(FlexivertWindows.PropertyGrid)
        {
            Text = "Report";
            ClientSize = new Size(300, 300);
            propertyGrid1.SelectedObject = report;
        }
    }

    /// <summary>
    /// Puts actions on toolbars: an action dragged from the category's list onto a toolbar's list
    /// is added to it, and Remove takes a button off.
    /// </summary>
    class CustomizeForm : DialogForm
    {
        internal CategoryListBox lstCategories = new CategoryListBox();
        internal MenuItemListBox lstActions = new MenuItemListBox();
        internal ComboBox cbToolbars = new ComboBox();
        internal MenuItemListBox lstButtons = new MenuItemListBox();

        public CustomizeForm() : base("Customize", 600, 400)
        {
            lstCategories.SetBounds(12, 12, 160, 340);
            lstActions.SetBounds(180, 12, 200, 340);
            cbToolbars.SetBounds(390, 12, 200, 21);
            lstButtons.SetBounds(390, 40, 200, 312);
            cbToolbars.DropDownStyle = ComboBoxStyle.DropDownList;
            lstButtons.AutoDragItems = false;
            lstButtons.AllowDrop = true;
            // The titles must come in ActionCategories order, because the selected index is cast
            // to that enum when the action list is filled.
            lstCategories.Items.AddRange(ApplicationCore.ActionCatTitles);
            foreach (Toolbar tb in ApplicationCore.ToolbarManager.Items)
            {
                cbToolbars.Items.Add(tb.Name);
            }
            lstCategories.SelectedIndexChanged += delegate
            {
                lstActions.Items.Clear();
                foreach (IToolButton b in ApplicationCore.ToolbarActions[(ActionCategories)lstCategories.SelectedIndex])
                    lstActions.Items.Add(b);
            };
            cbToolbars.SelectedIndexChanged += delegate { ShowButtons(); };
            lstButtons.DragEnter += delegate (object s, DragEventArgs e) { e.Effect = DragDropEffects.Copy; };
            // Takes the data in its first listed format; anything that is not an IToolButton
            // arrives as null, which AddButton ignores.
            lstButtons.DragDrop += delegate (object s, DragEventArgs e) { AddButton(e.Data.GetData(e.Data.GetFormats()[0]) as IToolButton); };
            Button remove = new Button { Text = "Remove", Image = Properties.Resources.RecycleBin, ImageAlign = ContentAlignment.MiddleLeft };
            remove.SetBounds(390, 362, 90, 26);
            remove.Click += delegate { RemoveButton(); };
            Button close = new Button { Text = "Close", DialogResult = DialogResult.OK };
            close.SetBounds(500, 362, 90, 26);
            Controls.AddRange(new Control[] { lstCategories, lstActions, cbToolbars, lstButtons, remove, close });
            // Close is both the accept and the cancel button, so Enter and Escape each close the
            // dialog with OK.
            AcceptButton = CancelButton = close;
            // Selecting toolbar 0 fires ShowButtons. With no toolbars nothing is selected, Current
            // stays null, and drops add nothing.
            if (cbToolbars.Items.Count > 0)
                cbToolbars.SelectedIndex = 0;
            // Fires the handler above, so the action list opens filled with the first category.
            lstCategories.SelectedIndex = 0;
        }

        Toolbar Current
        {
            // The combo was filled in ToolbarManager.Items order, so its index maps straight back
            // to the toolbar.
            get { return cbToolbars.SelectedIndex < 0 ? null : ApplicationCore.ToolbarManager.Items[cbToolbars.SelectedIndex]; }
        }

        void ShowButtons()
        {
            lstButtons.Items.Clear();
            foreach (IToolButton b in Current.Items)
                lstButtons.Items.Add(b);
        }

        internal void AddButton(IToolButton button)
        {
            if (button != null && Current != null)
            {
                // Each drop appends another clone at the end, so the same action can appear on a
                // toolbar more than once.
                Current.Items.Add(button.Clone());
                ShowButtons();
            }
        }

        internal void RemoveButton()
        {
            if (lstButtons.SelectedIndex >= 0)
            {
                // lstButtons is filled from Current.Items in order, so its selected index is the
                // item's index in the toolbar.
                Current.Items.RemoveAt(lstButtons.SelectedIndex);
                ShowButtons();
            }
        }
    }
}
