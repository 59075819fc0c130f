// Stand-in for the host's script engine, which can't be had here. It does not run scripts; it
// finds the first unterminated string or unbalanced bracket in a script's text and reports it the
// way the host does: item, line and column of the error, and a message for the output area.
using System.Collections.Generic;
using Seagull.Editors.Script;

namespace Seagull.Host.Stubs
{
    public class ScriptEngine
    {
        /// <summary>
        /// Checks the item of e (a Test Script click), or every item of the document when
        /// document is given (the editor closing), and fills in the result members of e.
        /// </summary>
        public void Check(ScriptEditorEventArgs e, ScriptDocumentFolder document)
        {
            List<ScriptDocumentItem> items = document != null ? document.AllScriptDocumentItems : new List<ScriptDocumentItem> { e.Item };
            foreach (ScriptDocumentItem item in items)
            {
                int line, column;
                string error = FindError(item.Code ?? "", item.Language, out line, out column);
                if (error != null)
                {
                    e.ExecuteSuccess = false;
                    e.ErrorItem = item;
                    e.ErrorLine = line;
                    e.ErrorColumn = column;
                    e.OutputMessage = string.Format("{0}: {1} at line {2}, column {3}.", item.Name, error, line, column);
                    return;
                }
            }

            e.ExecuteSuccess = true;
            e.ErrorItem = null;
            e.OutputMessage = "Functions and Subs checked: no errors.";
        }

        /// <summary>
        /// Returns the error text and its 1-based line and column, or null when the text is fine.
        /// </summary>
        public static string FindError(string code, ScriptLanguage language, out int line, out int column)
        {
            bool javaScript = language == ScriptLanguage.JavaScript;
            Stack<int[]> open = new Stack<int[]>();
            string[] lines = code.Replace("\r\n", "\n").Split('\n');
            for (int l = 0; l < lines.Length; l++)
            {
                string text = lines[l];
                for (int c = 0; c < text.Length; c++)
                {
                    char ch = text[c];
                    if (javaScript ? (ch == '/' && c + 1 < text.Length && text[c + 1] == '/') : ch == '\'')
                    {
                        break;
                    }

                    if (ch == '"' || (javaScript && ch == '\''))
                    {
                        int start = c;
                        for (c++; c < text.Length && text[c] != ch; c++)
                        {
                            if (javaScript && text[c] == '\\')
                            {
                                c++;
                            }
                        }

                        if (c >= text.Length)
                        {
                            line = l + 1;
                            column = start + 1;
                            return "Unterminated string constant";
                        }
                    }
                    else if (ch == '(' || ch == '[' || ch == '{')
                    {
                        open.Push(new int[] { ch, l + 1, c + 1 });
                    }
                    else if (ch == ')' || ch == ']' || ch == '}')
                    {
                        if (open.Count == 0 || "([{".IndexOf((char)open.Peek()[0]) != ")]}".IndexOf(ch))
                        {
                            line = l + 1;
                            column = c + 1;
                            return "Unexpected '" + ch + "'";
                        }

                        open.Pop();
                    }
                }

                // A VBScript statement ends with its line.
                if (!javaScript && open.Count > 0)
                {
                    break;
                }
            }

            line = open.Count > 0 ? open.Peek()[1] : 0;
            column = open.Count > 0 ? open.Peek()[2] : 0;
            return open.Count > 0 ? "Expected closing bracket for '" + (char)open.Peek()[0] + "'" : null;
        }
    }
}
