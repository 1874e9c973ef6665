/*
 * A text label that breaks its text into lines and paints them. Setting Text removes every control
 * character except '\n', and each text-related property sets needsLayout and requests a layout
 * pass. LayoutMeasure and PrePaint both call MeasureText, which keeps the cached lines unless
 * layout was invalidated, the font version changed, or the width changed in a way that could
 * change wrapping. Otherwise MeasureText rebuilds the lines through UpdateTextLayout and
 * WrapLines. PaintTextLines draws each line one LineHeight apart and records its alignment offset.
 * The hint is drawn only while Text is empty.
 */
using SkiaSharp;

namespace lornerex.App.UI
{
    //General purpose label
    [dataComponent("Text", "")]
    public class uiText : uiObject
    {
        #region Layout state
        /// <summary>
        /// Recomputed on every layout as the font's X size height times LineHeightCoef; 20 applies
        /// only until the first layout.
        /// </summary>
        public float LineHeight { get; protected set; } = 20;

        protected bool isSingleLine;
        protected uiTextAlign contentHAlign;
        protected uiTextAlign contentVAlign;

        // Caching state
        protected uiMeasureResult lastMeasuredResult;
        /// <summary>
        /// Cache keys checked by MeasureText. lastLayoutWidth holds the constraint value that was
        /// passed in, not the width used for wrapping, and -1 for the font version forces the first
        /// measurement.
        /// </summary>
        protected bool needsLayout = true;
        protected float lastLayoutWidth = -1;
        protected long lastFontVersion = -1;

        #endregion

        #region Colors

        public SKColor ColorForeground { get; set; } = SKColors.Black;

        public SKColor ColorHint { get; set; } = SKColors.Gray;

        #endregion

        public uiText(string classes = null, uiStyle style = null) : base(classes, style)
        {
            // Design runs before Style.Apply, so its defaults are already set when the classes are
            // applied.
            Design();
            Style.Apply(this, classes);
        }

        public new uiTextSetup Setup { get; private set; }

        public void Design()
        {
            Setup = new uiTextSetup(this);            
            Font = new uiFontHolder(this);
            ColorHint = Theme.Color_Hint;

            Setup
            .Padding(Theme.Padding)
            .Width_ContentOrFit()
            .Height_Content()
            .ColorForeground(Theme.Color_Foreground);
        }


        #region Width Required


        /// <summary>
        /// Adds the horizontal padding to the text-only request. Example: Min 50 and Value 100 with
        /// padding width 8 give 58 and 108. An unbounded Max stays exactly float.MaxValue.
        /// </summary>
        protected override uiSizeRequestSnapshot GetWidthRequest()
        {
            var textReq = Width.Request;
            float padW = Padding.Width;
            return new uiSizeRequestSnapshot(
                textReq.Min + padW,
                textReq.Value + padW,
                textReq.Max == float.MaxValue ? textReq.Max : textReq.Max + padW,
                textReq.Mode
            );
        }
        #endregion

        #region Fonts

        public uiFontHolder Font { get; protected set; }

        public override uiFont GetCurrentFont()
        {
            return Font.FontReference;
        }
        #endregion

        #region Content
        

        protected string text = string.Empty;
        [dataProperty("Text", 10000, null, true)]
        public virtual string Text
        {
            get => text;
            set
            {
                // The comparison uses the sanitized text, so OnTextChanged fires only on a real
                // change; layout is invalidated either way.
                var sanitized = SanitizeText(value);
                if (text != sanitized)
                {
                    text = sanitized;
                    OnTextChanged?.Invoke(this);
                }

                InvalidateTextLayout();
            }
        }


        protected string textHint = string.Empty;
        [dataProperty("TextHint", 10000, null, true)]
        public string TextHint
        {
            get => textHint;
            set
            {
                // The hint also counts toward the measured width in UpdateTextLayout.
                textHint = value;
                InvalidateTextLayout();
            }
        }

        public event Action<uiText> OnTextChanged;


        protected bool isWrap = true;
        [dataProperty("IsWrap", 10000, null, true)]
        public bool IsWrap
        {
            get => isWrap;
            set
            {
                isWrap = value;
                InvalidateTextLayout();
            }
        }

        [dataProperty("IsSingleLine", 10000, null, true)]
        public bool IsSingleLine
        {
            get => isSingleLine;
            set
            {
                isSingleLine = value;
                InvalidateTextLayout();
            }
        }

        /// <summary>
        /// Set from WrapLines, which reports truncation only in single-line mode.
        /// </summary>
        public bool IsTruncated { get; protected set; } = false;


        protected float lineHeightCoef = 1f;
        [dataProperty("LineHeightCoef", 10000, null, true)]
        public float LineHeightCoef
        {
            get => lineHeightCoef;
            set
            {
                lineHeightCoef = value;
                InvalidateTextLayout();
            }
        }
        #endregion

        #region Other


        [dataProperty("ContentHAlign", 10000, null, true)]
        public uiTextAlign ContentHAlign
        {
            get => contentHAlign;
            set
            {
                contentHAlign = value;
                InvalidateTextLayout();
            }
        }

        [dataProperty("ContentVAlign", 10000, null, true)]
        public uiTextAlign ContentVAlign
        {
            get => contentVAlign;
            set
            {
                contentVAlign = value;
                InvalidateTextLayout();
            }
        }

        #endregion

        #region Text Sanitization

        /// <summary>
        /// Null becomes empty. Example: "a\r\nb\tc" becomes "a\nbc", because '\r' and '\t' are
        /// control characters.
        /// </summary>
        protected static string SanitizeText(string input)
        {
            if (input == null) return string.Empty;

            // Fast path: scan for control characters, excluding '\n' which is allowed
            var sb = new System.Text.StringBuilder(input.Length);
            foreach (char c in input)
            {
                // Allow newlines, strip other control chars
                if (c == '\n' || !char.IsControl(c))
                    sb.Append(c);
            }

            return sb.ToString();
        }


        #endregion

        #region Text Layout


        protected virtual string GetDisplayText()
        {
            return text;
        }

        protected void InvalidateTextLayout()
        {
            // Clears the cache flag and asks for a layout pass, so the next MeasureText call
            // rebuilds the lines.
            needsLayout = true;
            this.Invalidate_Layout();
        }

        #region Lines
       
        protected uiTextLine[] lines = Array.Empty<uiTextLine>();

        public uiTextLine[] Lines => lines;

        /// <summary>
        /// Always returns at least one line. Lines break at '\n', at the last space before an
        /// overflow, or in the middle of a word when no space is available. In single-line mode it
        /// stops after the first break, adds "..." for width breaks, and reports truncation.
        /// </summary>
        protected virtual uiTextLine[] WrapLines(SKFont font, string displayText, float maxWidth, bool singleLine, out bool wasTruncated)
        {
            var resultLines = new List<uiTextLine>();
            wasTruncated = false;

            if (string.IsNullOrEmpty(displayText))
            {
                // Empty text still yields one empty line, so the label keeps one line of height.
                resultLines.Add(new uiTextLine(0, "", 0, false, false, true));
                return resultLines.ToArray();
            }

            // No-wrap path, used when wrapping is off or the width is unusable: text splits only
            // at '\n'. Example: "ab\ncd" gives "ab" starting at 0 and "cd" starting at 3.
            // Single-line mode keeps only the first part.
            if (!isWrap || maxWidth <= 0 || maxWidth >= float.MaxValue)
            {
                int startIndex = 0;
                for (int i = 0; i < displayText.Length; i++)
                {
                    if (displayText[i] == '\n')
                    {
                        string lineText = displayText.Substring(startIndex, i - startIndex);
                        float w = font.MeasureText(lineText);
                        resultLines.Add(new uiTextLine(startIndex, lineText, w, true, false, false));
                        startIndex = i + 1;
                        if (singleLine) { wasTruncated = true; return resultLines.ToArray(); }
                    }
                }
                string lastLine = displayText.Substring(startIndex);
                float lastW = font.MeasureText(lastLine);
                resultLines.Add(new uiTextLine(startIndex, lastLine, lastW, false, false, true));
                return resultLines.ToArray();
            }

            // Glyph widths are indexed like characters; the length checks count any index beyond
            // the array as zero width.
            float[] glyphWidths = font.GetGlyphWidths(displayText);
            // Buffer width used for late wrap check
            float[] charWidth = font.GetGlyphWidths("M");
            // Tolerance is 1% of the width of "M" (0.1 if no glyph is returned). A line counts as
            // overflowing only when it exceeds maxWidth by more than this amount.
            float delta = charWidth.Length > 0 ? charWidth[0] / 100f : 0.1f;
            // In single-line mode, when the first line does not fit, this is reserved on every
            // check so the appended "..." still fits.
            float firstLineWidth = 0;
            for (int k = 0; k < displayText.Length && displayText[k] != '\n'; k++)
                firstLineWidth += k < glyphWidths.Length ? glyphWidths[k] : 0;
            // Room for "..." is reserved only in single-line mode when the first line does not
            // fit.
            float ellipsisWidth = singleLine && firstLineWidth - maxWidth > delta ? font.MeasureText("...") : 0;

            int i2 = 0;
            float currentLineWidth = 0;
            // line holds the index just after the last space on the current line, the preferred
            // break point; it equals the line start while no space has been seen.
            int lineStartStreamIndex = 0; // index in displayText where the line begins (for EndsWithNewline logic)

            int line = 0;
            while (i2 < displayText.Length)
            {
                char c = displayText[i2];
                float charW = i2 < glyphWidths.Length ? glyphWidths[i2] : 0;

                // From here on, i2 points at the character after c.
                i2++; // 'next' is index of char AFTER c

                if (c == '\n')
                {
                    int len = i2 - lineStartStreamIndex - 1; // exclude newline
                    string lineText = displayText.Substring(lineStartStreamIndex, len);
                    float w = font.MeasureText(lineText);
                    // The '\n' is left out of the line text, and the width is measured again from
                    // the text.
                    resultLines.Add(new uiTextLine(lineStartStreamIndex, lineText, w, true, false, i2 >= displayText.Length));

                    lineStartStreamIndex = i2; // Next char starts here
                    currentLineWidth = 0;

                    line = i2;

                    if (singleLine)
                    {
                        wasTruncated = true;
                        return resultLines.ToArray();
                    }
                    continue;
                }

                // The overflow test includes the width of the current character.
                if (currentLineWidth + charW + ellipsisWidth - maxWidth > delta)
                {
                    // The overflowing character is a space: the line ends before it, the space is
                    // dropped, and the next line starts after it.
                    if (c == ' ')
                    {

                        //wrap
                        int len = i2 - lineStartStreamIndex - 1;
                        string lineText = displayText.Substring(lineStartStreamIndex, len);
                        if (singleLine) lineText += "...";
                        float w = font.MeasureText(lineText);
                        resultLines.Add(new uiTextLine(lineStartStreamIndex, lineText, w, false, true, i2 >= displayText.Length));

                        lineStartStreamIndex = i2;
                        currentLineWidth = 0;
                        line = i2;

                        if (singleLine)
                        {
                            wasTruncated = true;
                            return resultLines.ToArray();
                        }
                        continue;
                    }
                    else if (lineStartStreamIndex < line)
                    {
                        //rewind wrap
                        int len = line - lineStartStreamIndex - 1;
                        // Breaks at the last space seen: the line ends just before that space, and
                        // scanning restarts at line, so the characters after the space are
                        // measured again on the next line.
                        string lineText = displayText.Substring(lineStartStreamIndex, len);
                        if (singleLine) lineText += "...";
                        float w = font.MeasureText(lineText);
                        resultLines.Add(new uiTextLine(lineStartStreamIndex, lineText, w, false, true, line >= displayText.Length));

                        i2 = line;
                        lineStartStreamIndex = line;
                        currentLineWidth = 0;

                        if (singleLine)
                        {
                            wasTruncated = true;
                            return resultLines.ToArray();
                        }
                        continue;
                    }
                    else if (lineStartStreamIndex < i2 - 1)
                    {
                        // No space on this line, so the word is hard-broken before c. When c is
                        // the only character on the line, this branch is skipped and c is kept
                        // even though it is too wide, so the loop always moves forward.
                        int len = i2 - lineStartStreamIndex - 1;
                        string lineText = displayText.Substring(lineStartStreamIndex, len);
                        if (singleLine) lineText += "...";
                        float w = font.MeasureText(lineText);
                        resultLines.Add(new uiTextLine(lineStartStreamIndex, lineText, w, false, false, i2 >= displayText.Length));

                        // Steps back so that c becomes the first character of the next line.
                        i2--; //re-process c-1
                        lineStartStreamIndex = i2;
                        currentLineWidth = 0;
                        line = i2;

                        if (singleLine)
                        {
                            wasTruncated = true;
                            return resultLines.ToArray();
                        }
                        continue;
                    }
                }

                if (c == ' ')
                {
                    // Records the position after the space as the next possible break point.
                    line = i2;
                }

                currentLineWidth += charW;
            }

            // Final line
            if (lineStartStreamIndex < displayText.Length)
            {
                // The last line uses the width accumulated from glyph widths rather than a fresh
                // measurement.
                int len = displayText.Length - lineStartStreamIndex;
                string lineText = displayText.Substring(lineStartStreamIndex, len);
                resultLines.Add(new uiTextLine(lineStartStreamIndex, lineText, currentLineWidth, false, false, true));
            }

            // If the text ends with '\n', an empty last line is added. Example: "ab\n" gives "ab"
            // and "", matching the result of the no-wrap path.
            if (resultLines.Count == 0 || resultLines[resultLines.Count - 1].EndsWithNewline)
            {
                resultLines.Add(new uiTextLine(lineStartStreamIndex, "", 0, false, false, true));
            }

            return resultLines.ToArray();
        }


        #endregion

        #region Layout Calc

        /// <summary>
        /// Wraps the display text, updates LineHeight, and returns the text size without padding:
        /// the widest line (or the hint, if wider) by the line count times LineHeight.
        /// </summary>
        protected virtual SKSize UpdateTextLayout(uiFont font, float availableWidth)
        {
            var displayText = GetDisplayText();

            // 1. Wrap lines
            lines = WrapLines(font.NativeFont, displayText, availableWidth, isSingleLine, out bool wasTruncated);
            IsTruncated = wasTruncated;

            // 2. Update metrics
            LineHeight = font.XSize.Height * lineHeightCoef;

            // 3. Compute size
            float maxLineWidth = 0;
            foreach (var line in lines)
            {
                if (line.Width > maxLineWidth)
                    maxLineWidth = line.Width;
            }

            // Adjusted width by hint width
            if (!string.IsNullOrEmpty(textHint))
            {
                float hintW = font.NativeFont.MeasureText(textHint);
                if (hintW > maxLineWidth) maxLineWidth = hintW;
            }

            // The minimum of one line protects against a WrapLines override that returns no lines.
            float totalHeight = lines.Length * LineHeight;

            // Ensure at least one line height
            if (totalHeight < LineHeight)
                totalHeight = LineHeight;

            return new SKSize(maxLineWidth, totalHeight);
        }

        /// <summary>
        /// Scans backward for the last line whose start is at or before the position; positions
        /// before every line map to 0. Example: starts 0, 6 and 12 with position 7 give index 1.
        /// </summary>
        protected int GetLineIndexForPosition(int textPosition)
        {
            for (int i = lines.Length - 1; i >= 0; i--)
            {
                if (textPosition >= lines[i].StartIndex)
                {
                    return i;
                }
            }
            return 0;
        }
        #endregion

        #endregion


        protected int GetTextIndexAtPoint(SKFont font, SKPoint point, SKRect textRect)
        {
            if (string.IsNullOrEmpty(text)) return 0;

            int lineIndex = (int)((point.Y - textRect.Top) / LineHeight);
            if (lineIndex < 0) return 0;
            if (lineIndex >= lines.Length) return text.Length;

            // X is passed relative to the left edge of the text rect.
            return lines[lineIndex].GetCharIndex(font, point.X - textRect.Left);
        }

        /// <summary>
        /// Uses the same vertical alignment as PrePaint. Example: padding height 100 with two lines
        /// of 20 gives a centered offset of 30 and an End offset of 60.
        /// </summary>
        protected SKRect GetTextRect()
        {
            var paddingRect = this.GetPaddingRect();
            float totalHeight = lines.Length * LineHeight;
            float yOffset = 0;
            if (contentVAlign == uiTextAlign.Center)
                yOffset = (paddingRect.Height - totalHeight) / 2;
            else if (contentVAlign == uiTextAlign.End)
                yOffset = paddingRect.Height - totalHeight;

            return new SKRect(paddingRect.Left, paddingRect.Top + yOffset, paddingRect.Right, paddingRect.Top + yOffset + totalHeight);
        }


        #region Layout

        /// <summary>
        /// Reuses the cached result when possible. With more than one line, any width change forces
        /// a relayout. A single line is rebuilt only when the width shrinks below the measured
        /// width, or when the width changes and the text was truncated. Example: measured width 80;
        /// going from 200 to 150 reuses the cache, but going to 60 rebuilds.
        /// </summary>
        protected uiMeasureResult MeasureText(uiFont font, uiSizeConstraint availableWidth)
        {
            bool needsUpdate = needsLayout || font.VersionID != lastFontVersion;

            if (!needsUpdate)
            {
                if (lines.Length > 1)
                {
                    if (lastLayoutWidth != availableWidth.Value) needsUpdate = true;
                }
                else
                {
                    if (lastLayoutWidth != availableWidth.Value && (availableWidth.Value < lastMeasuredResult.Width || IsTruncated))
                        needsUpdate = true;
                }
            }

            if (!needsUpdate)
            {
                return lastMeasuredResult;
            }

            float widthToUse;
            if (availableWidth.Auto)
            {
                // Auto width wraps at the requested Max, which excludes padding. A non-positive or
                // unbounded result passes float.MaxValue, which turns wrapping off in WrapLines.
                float maxAllowed = Width.Request.Max;
                widthToUse = (maxAllowed > 0 && maxAllowed < float.MaxValue) ? maxAllowed : float.MaxValue;
            }
            else
            {
                widthToUse = availableWidth.Value;
            }

            var resultSize = UpdateTextLayout(font, widthToUse);
            // The first baseline lies below the top padding by the ascent; Skia reports ascent as
            // a negative value. Example: padding 4 and ascent -12 give 16.
            var measuredts = Padding.Top + -font.NativeFont.Metrics.Ascent;
            lastMeasuredResult = new uiMeasureResult(resultSize, measuredts);
            // Stores the constraint value, not widthToUse, so later calls with the same constraint
            // find a match.
            lastLayoutWidth = availableWidth.Value;
            lastFontVersion = font.VersionID;
            needsLayout = false;
            return lastMeasuredResult;
        }

        protected override uiMeasureResult LayoutMeasure(uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
        {
            return MeasureText(Font.FontReference, availableWidth);
        }

        protected override void PrePaint(SKCanvas c)
        {
            base.PrePaint(c);
            var currentFont = Font.FontReference;
            var paddingRect = GetPaddingRect();

            // Ensure layout is up to date with current size
            MeasureText(currentFont, new uiSizeConstraint(paddingRect.Width, false));

            using var paint = new SKPaint { IsAntialias = true };

            // Baseline of the first line: the padding top minus the negative ascent.
            float currentY = paddingRect.Top - currentFont.NativeFont.Metrics.Ascent;
            float totalHeight = lines.Length * LineHeight;

            // Adjust Y based on V-Alignment
            if (contentVAlign == uiTextAlign.Center)
                currentY += (paddingRect.Height - totalHeight) / 2;
            else if (contentVAlign == uiTextAlign.End)
                currentY += paddingRect.Height - totalHeight;

            // Draw Hint if text is empty
            if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(textHint))
            {
                // The hint is drawn on the first-line baseline and aligned by its own width; the
                // empty text line is still painted after it.
                float hintW = currentFont.NativeFont.MeasureText(textHint);
                float hintX = paddingRect.Left;
                if (contentHAlign == uiTextAlign.Center)
                    hintX += (paddingRect.Width - hintW) / 2;
                else if (contentHAlign == uiTextAlign.End)
                    hintX += paddingRect.Width - hintW;

                paint.Color = ColorHint;
                c.DrawText(textHint, hintX, currentY, currentFont.NativeFont, paint);
            }

            PaintTextLines(c, currentFont, paint, paddingRect, currentY);
        }

        protected virtual void PaintTextLines(SKCanvas c, uiFont font, SKPaint paint,
            SKRect targetRect, float textY)
        {
            paint.Color = this.ColorForeground;
            foreach (var line in lines)
            {
                float x = targetRect.Left;
                if (contentHAlign == uiTextAlign.Center)
                    x += (targetRect.Width - line.Width) / 2;
                else if (contentHAlign == uiTextAlign.End)
                    x += targetRect.Width - line.Width;
                // Records where the line was drawn, relative to the padding's left edge.
                line.PaintXOffset = x - targetRect.Left;
                c.DrawText(line.Text, x, textY, font.NativeFont, paint);
                textY += LineHeight;
            }
        }
        #endregion
    }


}
