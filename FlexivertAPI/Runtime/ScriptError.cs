/*
 * Read-only record of a script error's message and the line and column where it was reported, all
 * fixed by the constructor.
 */
namespace Flexivert.Runtime
{
    public class ScriptError
    {
        string text;
        int line;
        int column;

        public ScriptError(string msg, int l, int c)
        {
            text = msg;
            line = l;
            column = c;
        }

        public string Message
        {
            get { return text; }
        }

        public int Line
        {
            get { return line; }
        }

        public int Column
        {
            get { return column; }
        }
    }
}
