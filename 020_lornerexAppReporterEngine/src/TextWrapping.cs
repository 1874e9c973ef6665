using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    /// <summary>
    /// One wrapped line. EndIndex covers the consumed source characters: text, plus one for a
    /// trailing space, plus one for a line or file end.
    /// </summary>
    public class TextLine {
        public int StartIndex { get; }
        public int EndIndex { get; }
        public float Width { get; }
        public string Text { get; }
        public bool EndOfLine { get; } // Paragraph-end & File-end
        public bool SpaceOnEnd { get; }
        public bool EndOfFile { get; }

        public float PaintXOffset { get; internal set; } = 0f;
        public TextLine(int startIndex, string text, float width, bool eol, bool spaceOnEnd, bool eof) {
            StartIndex = startIndex;
            Text = text;
            Width = width;
            EndOfLine = eol;
            SpaceOnEnd = spaceOnEnd;
            EndOfFile = eof;
            // Example: "abc" at 10 with a trailing space and paragraph end gives EndIndex 15.
            EndIndex = StartIndex + Text.Length;
            if (SpaceOnEnd) EndIndex++;
            if (EndOfLine || EndOfFile) EndIndex++;
        }
    }

    /// <summary>
    /// Totals are in points; the caller converts them to MM.
    /// </summary>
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
}
