// Stand-in for AIMS.Libraries.CodeEditor, the code editor control of the script windows (it cannot
// be had): only the members the program calls, on a WinForms RichTextBox. It colours the keywords
// of the language it is given; a syntax file here is the language's keywords, separated by white
// space.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AIMS.Libraries.CodeEditor.Syntax;

namespace AIMS.Libraries.CodeEditor.Syntax
{
    /// <summary>
    /// A place in the text: X is the column and Y the line, both from zero.
    /// </summary>
    public class TextPoint
    {
        public int X;
        public int Y;

        public TextPoint(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class Language
    {
        internal readonly HashSet<string> Keywords = new HashSet<string>();

        public static Language FromSyntaxFile(Stream stream)
        {
            Language lang = new Language();
            using (StreamReader reader = new StreamReader(stream))
            {
                foreach (string word in reader.ReadToEnd().Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                    lang.Keywords.Add(word);
            }
            return lang;
        }
    }
}

namespace AIMS.Libraries.CodeEditor
{
    public class CodeEditorControl : UserControl
    {
        readonly RichTextBox box = new RichTextBox();
        readonly EditorDocument document;
        readonly EditorCaret caret;
        bool colouring;
        int editStart;

        public CodeEditorControl()
        {
            document = new EditorDocument(this);
            caret = new EditorCaret(this);
            box.Dock = DockStyle.Fill;
            box.AcceptsTab = true;
            box.WordWrap = false;
            box.Font = new Font(FontFamily.GenericMonospace, 10);
            // A key colours the lines from where the edit began to the caret; a new text, all of it.
            box.KeyDown += delegate { editStart = box.SelectionStart; };
            box.TextChanged += delegate { Colour(Math.Min(editStart, box.SelectionStart), box.SelectionStart); OnTextChanged(EventArgs.Empty); };
            box.HandleCreated += delegate { box.BeginInvoke(new Action(delegate { Colour(0, box.TextLength); })); };
            Controls.Add(box);
        }

        public override string Text
        {
            get { return box.Text; }
            set
            {
                box.Text = value;
                Colour(0, box.TextLength);
            }
        }

        public EditorDocument Document
        {
            get { return document; }
        }

        public EditorCaret Caret
        {
            get { return caret; }
        }

        public void ScrollIntoView(TextPoint point)
        {
            Caret.SetPos(point);
            box.ScrollToCaret();
        }

        internal int IndexOf(TextPoint point)
        {
            int line = Math.Max(0, Math.Min(point.Y, box.Lines.Length - 1));
            int start = box.GetFirstCharIndexFromLine(line);
            return Math.Max(0, start) + Math.Max(0, Math.Min(point.X, line < box.Lines.Length ? box.Lines[line].Length : 0));
        }

        internal void Select(int index)
        {
            box.Select(index, 0);
        }

        /// <summary>
        /// Keywords blue, the rest black, in the lines that hold the characters from one index to
        /// another; the caret stays where it was.
        /// </summary>
        internal void Colour(int from, int to)
        {
            Language lang = document.Parser.Language;
            if (colouring || lang == null)
                return;
            colouring = true;
            int start = box.SelectionStart, length = box.SelectionLength;
            int first = box.GetFirstCharIndexFromLine(box.GetLineFromCharIndex(from));
            int next = box.GetLineFromCharIndex(to) + 1;
            int end = next < box.Lines.Length ? box.GetFirstCharIndexFromLine(next) : box.TextLength;
            box.Select(first, end - first);
            box.SelectionColor = Color.Black;
            foreach (Match m in Regex.Matches(box.Text.Substring(first, end - first), @"\b\w+\b"))
            {
                if (lang.Keywords.Contains(m.Value))
                {
                    box.Select(first + m.Index, m.Length);
                    box.SelectionColor = Color.Blue;
                }
            }
            box.Select(start, length);
            colouring = false;
        }
    }

    public class EditorDocument
    {
        readonly EditorParser parser;

        internal EditorDocument(CodeEditorControl editor)
        {
            parser = new EditorParser(editor);
        }

        public EditorParser Parser
        {
            get { return parser; }
        }
    }

    public class EditorParser
    {
        readonly CodeEditorControl editor;
        internal Language Language;

        internal EditorParser(CodeEditorControl editor)
        {
            this.editor = editor;
        }

        public void Init(Language language)
        {
            Language = language;
            editor.Colour(0, editor.Text.Length);
        }
    }

    public class EditorCaret
    {
        readonly CodeEditorControl editor;

        internal EditorCaret(CodeEditorControl editor)
        {
            this.editor = editor;
        }

        public void SetPos(TextPoint point)
        {
            editor.Select(editor.IndexOf(point));
        }
    }
}
