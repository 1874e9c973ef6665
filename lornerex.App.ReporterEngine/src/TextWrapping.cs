/*
 * Breaks text into TextLine records for a given font, width and height. Wrap splits paragraphs at
 * '\n' and asks FitLength how many characters of each fit the width. It stops with an Ellipsize
 * line once the line budget from maxHeight or singleLine runs out while text remains. The result
 * carries the lines, a truncation flag, the widest line and a total height of line count times
 * line height.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public class TextLine {
        public int StartIndex { get; }
        public int EndIndex { get; }
        public float Width { get; }
        public string Text { get; }
        public bool EndOfLine { get; } // Paragraph-end & File-end
        public bool SpaceOnEnd { get; }
        public bool EndOfFile { get; }

        public float PaintXOffset { get; internal set; } = 0f;
        /// <summary>
        /// EndIndex points past the line and the separators it consumed; "Hello" at 0 that broke at
        /// a space ends at 6, and a paragraph or text end adds one more.
        /// </summary>
        public TextLine(int startIndex, string text, float width, bool eol, bool spaceOnEnd, bool eof) {
            StartIndex = startIndex;
            Text = text;
            Width = width;
            EndOfLine = eol;
            SpaceOnEnd = spaceOnEnd;
            EndOfFile = eof;
            EndIndex = StartIndex + Text.Length;
            if (SpaceOnEnd) EndIndex++;
            if (EndOfLine || EndOfFile) EndIndex++;
        }
    }

    public class TextWrapResult {
        public TextLine[] Lines { get; }
        public bool WasTruncated { get; }
        public float TotalWidth { get; }
        public float TotalHeight { get; }
        public TextWrapResult(TextLine[] lines, bool wasTruncated, float totalWidth, float totalHeight) {
            Lines = lines;
            WasTruncated = wasTruncated;
            TotalWidth = totalWidth;
            TotalHeight = totalHeight;
        }
    }

    /// <summary>
    /// Greedy word wrapping in points: paragraphs split at line ends, lines broken at spaces, a
    /// word wider than the line broken by characters (with a hyphen when asked). Lines that do not
    /// fit the height, or a single line that does not fit the width, end with the ellipsis.
    /// </summary>
    public static class TextWrapping {
        public static TextWrapResult Wrap(SKFont font, string text, float maxWidth, float maxHeight,
                                          float lineHeightMultiplier, bool singleLine, string ellipsis, bool hyphenate) {
            text ??= string.Empty;
            ellipsis ??= string.Empty;
            // Skia's ascent is negative, so descent minus ascent is the font's full height, scaled
            // by the multiplier.
            float lineHeight = (font.Metrics.Descent - font.Metrics.Ascent) * lineHeightMultiplier;
            int maxLines = singleLine ? 1 : int.MaxValue;
            // Example: maxHeight 40 and line height 12 give floor(3.33) = 3 lines; the 0.001 keeps
            // 36/12 from rounding down to 2, and at least one line is always allowed.
            if (lineHeight > 0 && maxHeight < float.MaxValue)
                maxLines = System.Math.Min(maxLines, System.Math.Max(1, (int)System.Math.Floor(maxHeight / lineHeight + 0.001f)));

            var lines = new System.Collections.Generic.List<TextLine>();
            bool truncated = false;

            int pos = 0;
            // The <= lets empty text run once, producing a single empty line.
            while (pos <= text.Length && !truncated) {
                int nl = text.IndexOf('\n', pos);
                bool lastParagraph = nl < 0;
                int end = lastParagraph ? text.Length : nl;
                // Trimming '\r' treats CRLF the same as LF.
                string para = text.Substring(pos, end - pos).TrimEnd('\r');
                int start = 0;
                do {
                    int len = FitLength(font, para, start, maxWidth, out bool atSpace, out bool broken, hyphenate);
                    string lineText = para.Substring(start, len);
                    // A break at a space skips that space, so the next line does not start with
                    // it.
                    int next = start + len + (atSpace ? 1 : 0);
                    bool paraEnd = next >= para.Length;
                    // A hyphen is added only to a word broken mid-word that continues on the next
                    // line.
                    if (broken && hyphenate && !paraEnd) lineText += "-";
                    // A trailing '\n' at the very end does not count as more text, so "abc\n"
                    // under a one-line limit is not ellipsized.
                    bool moreAfter = !paraEnd || (!lastParagraph && end + 1 < text.Length);
                    // Adding this line reaches the line limit while text is still left.
                    if (lines.Count + 1 >= maxLines && moreAfter) {
                        // Last line allowed but text remains: cut it so the ellipsis fits.
                        lineText = Ellipsize(font, para.Substring(start), maxWidth, ellipsis);
                        // The ellipsized line takes the rest of the paragraph and is marked as the
                        // end of the text.
                        lines.Add(new TextLine(pos + start, lineText, font.MeasureText(lineText), false, false, true));
                        truncated = true;
                        break;
                    }
                    lines.Add(new TextLine(pos + start, lineText, font.MeasureText(lineText), paraEnd && !lastParagraph, atSpace && !paraEnd, paraEnd && lastParagraph));
                    start = next;
                } while (start < para.Length);
                if (lastParagraph) break;
                pos = end + 1;
                // Text ending with '\n' stops here without adding an empty trailing line.
                if (pos == text.Length) break;
            }

            float width = 0;
            foreach (var l in lines) width = System.Math.Max(width, l.Width);
            return new TextWrapResult(lines.ToArray(), truncated, width, lines.Count * lineHeight);
        }

        /// <summary>Number of characters from start that fit maxWidth, breaking at the last space.</summary>
        private static int FitLength(SKFont font, string para, int start, float maxWidth, out bool atSpace, out bool broken, bool hyphenate) {
            atSpace = false;
            broken = false;
            string rest = para.Substring(start);
            // An unlimited width, or a remainder that fits whole, returns everything left in the
            // paragraph.
            if (maxWidth >= float.MaxValue || font.MeasureText(rest) <= maxWidth) return rest.Length;
            float hyphenWidth = hyphenate ? font.MeasureText("-") : 0;
            int fit = 0;
            while (fit < rest.Length && font.MeasureText(rest.Substring(0, fit + 1)) <= maxWidth) fit++;
            // The search starts at the first character that does not fit, so a space there is a
            // valid break; a space at index 0 is ignored because it would give an empty line.
            int space = fit < rest.Length ? rest.LastIndexOf(' ', fit) : -1;
            if (space > 0) { atSpace = true; return space; }
            // No space to break at: break inside the word, at least one character per line.
            broken = true;
            while (hyphenate && fit > 1 && font.MeasureText(rest.Substring(0, fit)) + hyphenWidth > maxWidth) fit--;
            // At least one character is returned, so wrapping always advances even when a single
            // character is wider than maxWidth.
            return System.Math.Max(1, fit);
        }

        private static string Ellipsize(SKFont font, string text, float maxWidth, string ellipsis) {
            // If the text plus the ellipsis fits, it is kept up to its first newline and the
            // ellipsis is appended.
            if (maxWidth >= float.MaxValue || font.MeasureText(text + ellipsis) <= maxWidth) {
                int nl = text.IndexOf('\n');
                return (nl >= 0 ? text.Substring(0, nl).TrimEnd('\r') : text) + ellipsis;
            }
            int n = text.Length;
            while (n > 0 && font.MeasureText(text.Substring(0, n).TrimEnd() + ellipsis) > maxWidth) n--;
            return text.Substring(0, n).TrimEnd() + ellipsis;
        }
    }
}
