// Stand-in for part of the ScintillaNET editor control: styles and a small lexer for VBScript
// and JavaScript.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ScintillaNET
{
    public enum Lexer
    {
        None,
        VBScript,
        JavaScript
    }

    /// <summary>
    /// The indexes of Scintilla.Styles.
    /// </summary>
    public enum StyleId
    {
        Default,
        Comment,
        String,
        Number,
        Keyword,
        Operator,
        LineNumber
    }

    public class Style
    {
        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }
    }

    internal static class LexerStyles
    {
        private static readonly HashSet<string> VBScriptKeywords = new HashSet<string>(("and byref byval call case class const dim do each else elseif empty end eqv erase error exit explicit false for " +
            "function get goto if imp in is let loop mod new next not nothing null on option or preserve private property public " +
            "randomize redim resume select set step sub then to true until wend while with xor").Split(' '), StringComparer.OrdinalIgnoreCase);

        private static readonly HashSet<string> JavaScriptKeywords = new HashSet<string>(("break case catch class const continue debugger default delete do else export extends false finally for " +
            "function if import in instanceof let new null return super switch this throw true try typeof undefined var void while with yield").Split(' '));

        /// <summary>Gives each character its (byte)StyleId.</summary>
        public static byte[] Style(string text, Lexer lexer)
        {
            byte[] styles = new byte[text.Length];
            bool vb = lexer == Lexer.VBScript;
            for (int i = 0, end; lexer != Lexer.None && i < text.Length; i = end)
            {
                char c = text[i], next = i + 1 < text.Length ? text[i + 1] : '\0';
                StyleId style = StyleId.Default;
                end = i + 1;
                if (vb ? c == '\'' : c == '/' && next == '/')
                {
                    style = StyleId.Comment;
                    end = LineEnd(text, i);
                }
                else if (!vb && c == '/' && next == '*')
                {
                    style = StyleId.Comment;
                    end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? text.Length : end + 2;
                }
                else if (c == '"' || (!vb && c == '\''))
                {
                    style = StyleId.String;
                    while (end < text.Length && text[end] != c && text[end] != '\n')
                    {
                        end += !vb && text[end] == '\\' ? 2 : 1;
                    }
                    end = Math.Min(end + 1, text.Length);
                }
                else if (char.IsDigit(c))
                {
                    style = StyleId.Number;
                    while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '.'))
                    {
                        end++;
                    }
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_'))
                    {
                        end++;
                    }
                    string word = text.Substring(i, end - i);
                    if (vb && word.Equals("rem", StringComparison.OrdinalIgnoreCase))
                    {
                        style = StyleId.Comment;
                        end = LineEnd(text, i);
                    }
                    else if ((vb ? VBScriptKeywords : JavaScriptKeywords).Contains(word))
                    {
                        style = StyleId.Keyword;
                    }
                }
                else if ("+-*/\\&^=<>(),.:;!%|?~[]{}".IndexOf(c) >= 0)
                {
                    style = StyleId.Operator;
                }
                for (int j = i; j < end; j++)
                {
                    styles[j] = (byte)style;
                }
            }
            return styles;
        }

        private static int LineEnd(string text, int from)
        {
            int end = text.IndexOf('\n', from);
            return end < 0 ? text.Length : end;
        }
    }
}
