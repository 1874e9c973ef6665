/*
 * Reads a script string left to right with a single cursor that every Read method advances, so
 * results depend on call order. Small readers handle whitespace, names, words, quoted strings with
 * doubled-delimiter escapes, nested brackets and separators. ReadNamedParams and ReadCommand build
 * on them to parse name=value lists and command blocks closed by the word end. Failures throw
 * plain exceptions and leave the cursor where reading stopped.
 */
using lornerex.App;
using lornerex.App.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace lornerex.App.Text
{
    public class bbScript
    {
        public class NamedParam
        {
            public string Name { get; set; } = "";
            public string Value { get; set; } = "";
        }
        public class NamedParams
        {
            public List<NamedParam> Items => items;
            private readonly List<NamedParam> items = new List<NamedParam>();
            /// <summary>
            /// Linear search returning the first exact, case-sensitive match; later duplicates are
            /// never reached.
            /// </summary>
            public string GetValue(string name, string defaultValue = "")
            {
                foreach (var p in items)
                    if (p.Name == name)
                        return p.Value;
                return defaultValue;
            }
            /// <summary>
            /// int.Parse throws on a present but non-numeric or out-of-range value; the default
            /// applies only when the name is absent.
            /// </summary>
            public int GetInt(string name, int defaultValue = 0)
            {
                foreach (var p in items)
                    if (p.Name == name)
                        return int.Parse(p.Value);
                return defaultValue;
            }
            public long GetLong(string name, long defaultValue = 0L)
            {
                foreach (var p in items)
                    if (p.Name == name)
                        return long.Parse(p.Value);
                return defaultValue;
            }
        }
        public enum enWordType
        {
            stEof,
            stSpace,
            stName,
            stNumber,
            stComment,
            stOperator
        }
        /// <summary>
        /// Index of the next unread character, shared by all readers and only ever moved forward.
        /// </summary>
        private int position;
        private readonly string script = "";
        public bbScript(string script)
        {
            this.script = script;
        }
        /// <summary>
        /// A null script counts as already at the end, so ReadChar and ReadNext return '\0' instead
        /// of throwing.
        /// </summary>
        public bool Eof => script == null || position >= script.Length;
        public char ReadChar()
        {
            if (!Eof)
                return script[position++];
            return '\0';
        }
        public char ReadNext()
        {
            if (!Eof)
                return script[position];
            return '\0';
        }
        /// <summary>
        /// Control characters count too, so tabs, carriage returns and line feeds are whitespace
        /// here.
        /// </summary>
        public static bool IsSpace(char c)
        {
            return char.IsSeparator(c) || char.IsControl(c);
        }
        public void SkipSpaces()
        {
            while (!Eof)
            {
                if (!IsSpace(ReadNext()))
                    break;
                ReadChar();
            }
        }
        /// <summary>
        /// Compares ordinally at the cursor without consuming it, though skipSpaces does advance
        /// past leading whitespace first; false when fewer characters remain than nextString has.
        /// </summary>
        public bool Followes(string nextString, bool skipSpaces = true)
        {
            if (skipSpaces)
                SkipSpaces();
            if (script.Length < position + nextString.Length)
                return false;
            for (int i = 0; i < nextString.Length; i++)
                if (script[position + i] != nextString[i])
                    return false;
            return true;
        }
        public string ReadExpected(string expectedString, bool skipSpaces = true)
        {
            if (!Followes(expectedString, skipSpaces))
                throw new Exception("ReadExpected : '" + expectedString + "' expected !");
            position += expectedString.Length;
            return expectedString;
        }
        /// <summary>
        /// Consumes the separator but leaves it out of the result, and returns the rest when none
        /// follows: on "ab\r\ncd" it returns "ab" and leaves the cursor on c.
        /// </summary>
        public string ReadToSeparator(string separator = "\r\n")
        {
            if (Eof) return "";
            if (separator.Length <= 0)
                throw new Exception("bbScript.ReadToSeparator : wrong separator");
            char sc = separator[0];
            var sb = new StringBuilder();
            while (!Eof)
            {
                if (ReadNext() == sc && Followes(separator, false))
                {
                    position += separator.Length;
                    break;
                }
                sb.Append(ReadChar());
            }
            return sb.ToString();
        }
        public string ReadLine(string escapeSequence = "\r\n")
        {
            return ReadToSeparator(escapeSequence);
        }
        /// <summary>
        /// Peeks without consuming; stSpace comes only with skipSpaces false, stComment is never
        /// returned, and anything but a letter, underscore or digit is stOperator.
        /// </summary>
        public enWordType ReadNextType(bool skipSpaces = true)
        {
            if (skipSpaces)
                SkipSpaces();
            if (Eof) return enWordType.stEof;
            char c = ReadNext();
            if (IsSpace(c)) return enWordType.stSpace;
            if (char.IsLetter(c) || c == '_') return enWordType.stName;
            if (char.IsDigit(c)) return enWordType.stNumber;
            return enWordType.stOperator;
        }
        /// <summary>
        /// A double quote or equals sign also ends a word, so in key="v" ReadWord stops before the
        /// equals sign.
        /// </summary>
        public static bool IsWordEnd(char c)
        {
            return IsSpace(c) || c == '\"' || c == '=';
        }
        /// <summary>
        /// Returns an empty string when the cursor already sits on a word end or at end of input;
        /// ReadCommand uses that to detect no command.
        /// </summary>
        public string ReadWord()
        {
            var sb = new StringBuilder();
            SkipSpaces();
            char c = ReadNext();
            while (!Eof)
            {
                if (IsWordEnd(c))
                    break;
                sb.Append(c);
                ReadChar();
                c = ReadNext();
            }
            return sb.ToString();
        }
        /// <summary>
        /// Accepts letters, digits, underscores and dots after a leading letter or underscore, so
        /// a.b_1 is one name; throws when the next non-space character cannot start a name.
        /// </summary>
        public string ReadName()
        {
            SkipSpaces();
            enWordType t = ReadNextType(true);
            if (t != enWordType.stName)
                throw new Exception("bbScript.ReadName : unexpected word type : " + t.ToString());
            var sb = new StringBuilder();
            while (!Eof)
            {
                char c = ReadNext();
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '.')
                    break;
                sb.Append(ReadChar());
            }
            return sb.ToString();
        }
        public string ReadToEnd()
        {
            if (Eof) return "";
            return script.Substring(position);
        }
        /// <summary>
        /// Two consecutive delimiters inside the string stand for one literal delimiter, so "a""b"
        /// yields a"b; a missing opening or closing delimiter throws.
        /// </summary>
        public string ReadString(char stringOperator = '\"')
        {
            SkipSpaces();
            if (Eof)
                throw new Exception("bbScript.ReadString : Eof!");
            char c = ReadChar();
            if (c != stringOperator)
                throw new Exception("\" character expected !");
            var sb = new StringBuilder();
            while (true)
            {
                if (Eof)
                    throw new Exception("bbScript.ReadString : unexpected end of string. (Eof)");
                c = ReadChar();
                if (c == stringOperator)
                {
                    if (ReadNext() != stringOperator)
                        break;
                    c = ReadChar();
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Counts nesting so inner pairs stay in the result and only the matching outer close ends
        /// it: (a(b)c) yields a(b)c, with both outer brackets consumed.
        /// </summary>
        public string ReadBlock(char blockStart = '(', char blockEnd = ')', bool ignoreComments = false)
        {
            SkipSpaces();
            if (Eof)
                throw new Exception("bbScript.ReadBlock : Eof!");
            if (ignoreComments)
                throw new NotSupportedException("bbScript.ReadBlock : ignoreComments is not supported");
            char c = ReadChar();
            if (c != blockStart)
                throw new Exception(blockStart + " character expected !");
            var sb = new StringBuilder();
            int level = 0;
            while (true)
            {
                if (Eof)
                    throw new Exception("bbScript.ReadString : unexpected end of string. (Eof)");
                c = ReadChar();
                if (c == blockStart) level++;
                if (c == blockEnd)
                {
                    if (level > 0) level--;
                    else break;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// A quoted value goes through ReadString; an unquoted one runs to the next whitespace, so
        /// x=1;y=2 reads 1;y=2 as one value.
        /// </summary>
        public string ReadValue()
        {
            SkipSpaces();
            if (Eof) throw new Exception("bbScript.ReadValue : eof");
            char c = ReadNext();
            if (c == '\"') return ReadString();
            var sb = new StringBuilder();
            while (!(Eof || IsSpace(ReadNext())))
                sb.Append(ReadChar());
            return sb.ToString();
        }
        /// <summary>
        /// Consumes the rest of the script as name = value pairs, keeping their order and any
        /// duplicates; a malformed pair throws.
        /// </summary>
        public NamedParams ReadNamedParams()
        {
            SkipSpaces();
            var pars = new NamedParams();
            while (!Eof)
            {
                string n = ReadName();
                ReadExpected("=");
                string v = ReadValue();
                var p = new NamedParam { Name = n, Value = v };
                pars.Items.Add(p);
                SkipSpaces();
            }
            return pars;
        }
        /// <summary>
        /// Reads param = "value" pairs, values always quoted, until the word end; reaching end of
        /// input first throws.
        /// </summary>
        public void ReadCommandParams(bbScriptCommand cmd)
        {
            string param = ReadWord();
            while (!Eof && param != "end")
            {
                SkipSpaces();
                if (ReadChar() != '=')
                    throw new Exception("= character expected");
                string value = ReadString();
                cmd.parameters.Add(param, value);
                param = ReadWord();
            }
            if (param != "end")
                throw new Exception("'end' expected ! ");
        }
        /// <summary>
        /// Returns null when no word is left; otherwise the word becomes the command name and its
        /// parameters must follow up to end.
        /// </summary>
        public bbScriptCommand ReadCommand()
        {
            string cmd = ReadWord();
            if (cmd != "")
            {
                var c = new bbScriptCommand();
                c.CMD = cmd;
                ReadCommandParams(c);
                return c;
            }
            return null;
        }
    }
}
