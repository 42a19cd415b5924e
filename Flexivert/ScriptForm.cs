using System;
using System.Windows.Forms;
using AIMS.Libraries.CodeEditor;
using AIMS.Libraries.Forms.Docking;

namespace Flexivert
{
    /// <summary>
    /// A code window: the Quick Script, or, as a document, the code of the graph in its Tag.
    /// </summary>
    class ScriptForm : DockableWindow
    {
        readonly CodeEditorControl editor = new CodeEditorControl();
        readonly bool isDocument;

        public ScriptForm(bool isDocument)
        {
            this.isDocument = isDocument;
            Text = "Quick Script";
            Icon = Properties.Resources.ScriptIcon;
            editor.Dock = DockStyle.Fill;
            ApplicationCore.InitSyntax(editor);
            Controls.Add(editor);
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(new ToolStripButton("Compile", null, delegate
            {
                Activate();
                ApplicationCore.FlexivertMain.mnuCompile_Click(this, EventArgs.Empty);
            }));
            Controls.Add(bar);
        }

        public CodeEditorControl Editor
        {
            get { return editor; }
        }

        public string Contents
        {
            get { return editor.Text; }
            set { editor.Text = value; }
        }

        public bool IsDocument
        {
            get { return isDocument; }
        }
    }
}
