/*
 * uiTextLine holds one laid-out line of a text: its character range in the whole text, its
 * measured width, and conversions between character positions and x offsets using SKFont
 * measurement. uiTextSetup wraps a uiText in a fluent builder. Each of its methods writes one
 * property of the control and returns the same setup, so calls chain. The implicit conversion
 * hands the control back at the end of a chain.
 */
using lornerex.App.Localization;
using SkiaSharp;

namespace lornerex.App.UI;

public class uiTextLine
{
	public float PaintXOffset { get; internal set; } = 0;

	public int StartIndex { get; }
	public int EndIndex { get; }
	public string Text { get; }
	public float Width { get; }
	public bool EndsWithNewline { get; } = false;
	public bool EndsWithSpace { get; }
	public bool IsLastLine { get; }

	public uiTextLine(int startIndex, string text, float width, bool endsWithNewline, bool endsWithSpace, bool isLastLine)
	{
		StartIndex = startIndex;
		Text = text;
		Width = width;
		EndsWithNewline = endsWithNewline;
		EndsWithSpace = endsWithSpace;
		IsLastLine = isLastLine;

		// EndIndex also counts the separator after the line: one for a trailing space, and one
		// more for a newline or the last line. For example, StartIndex 0 and "abc" followed by a
		// space give 0+3+1 = 4, which is where the next line starts.
		EndIndex = StartIndex + Text.Length;
		if (EndsWithSpace)
			EndIndex++;

		if(EndsWithNewline || IsLastLine)
			EndIndex++;
    }

	public float GetIndexPosition(int localIndex, SKFont font)
	{
		// The two ends return 0 and Width without measuring; only inner indices measure the
		// prefix.
		if (localIndex <= 0)
			return 0;
		if (localIndex >= Text.Length)
			return Width;

		var p = font.MeasureText(Text.Substring(0, localIndex));
		return p;
	}

	public int GetCharIndex(SKFont font, float x)
	{
		// Removing the alignment offset puts x in the text's own coordinates before it is compared
		// with the glyph widths.
		x -= PaintXOffset;

		if (string.IsNullOrEmpty(Text))
			return StartIndex;

		// measure each character width
		var widths = font.GetGlyphWidths(Text);
		float accum = 0;
		for (int i = 0; i < widths.Length; i++)
		{
			// The click goes to the nearer boundary. With glyph widths 6 and 8, x=2 gives
			// StartIndex, x=4 gives StartIndex+1 (past the midpoint 3), and x=11 gives
			// StartIndex+2 (past 6+4).
			if (x < accum + widths[i] / 2)
				return StartIndex + i; // click is near left half → insert before this char
			accum += widths[i];
		}
		// Past the last glyph's midpoint, the caret goes after the whole line text.
		return StartIndex + Text.Length;
	}
}

public partial class uiTextSetup : uiObjectSetupBase<uiTextSetup>
{
    private uiText textControl;

	public uiTextSetup(uiText text) : base(text)
	{
		textControl = text;
    }

	 /// <summary>
	 /// This lets a finished setup chain be used wherever a uiText is expected.
	 /// </summary>
	 public static implicit operator uiText(uiTextSetup s) => s.textControl;

	#region Content setup commands

	// Content: Text
	public uiTextSetup Text(string value)
	{
		textControl.Text = value;
		return this;
	}
	public uiTextSetup Text(bbLoc loc)
	{
		// redirect loc changes to set up text
		textControl.LocBind(loc, (s) => textControl.Text = s);
		return this;
	}

	public uiTextSetup Hint(string value)
    {
		textControl.TextHint = value;
		return this;
    }

    // Content: Layout
    public uiTextSetup Wrap(bool wrap = true)
	{
		textControl.IsWrap = wrap;
		return this;
	}
	public uiTextSetup SingleLine(bool singleLine = true)
	{
		textControl.IsSingleLine = singleLine;
		return this;
	}
	public uiTextSetup ContentAlignH(uiTextAlign align)
	{
		textControl.ContentHAlign = align;
		return this;
	}
	public uiTextSetup ContentAlignV(uiTextAlign align)
    {
        textControl.ContentVAlign = align;
        return this;
    }
    public uiTextSetup ContentAlign(uiTextAlign horizontal, uiTextAlign vertical)
	{
		textControl.ContentHAlign = horizontal;
		textControl.ContentVAlign = vertical;
		return this;
	}
	public uiTextSetup ContentAlignCenter()
	{
		textControl.ContentHAlign = uiTextAlign.Center;
		textControl.ContentVAlign = uiTextAlign.Center;
		return this;
	}
	public uiTextSetup LineHeight(float coefficient)
	{
		textControl.LineHeightCoef = coefficient;
		return this;
    }

	// Content: Style
	public uiTextSetup ColorForeground(SKColor color)
	{
		textControl.ColorForeground = color;
		return this;
	}
	public uiTextSetup ColorForeground(string color)
	{
		textControl.ColorForeground = textControl.ParseColor(color);
		return this;
	}
	public uiTextSetup ColorHint(SKColor color)
	{
		textControl.ColorHint = color;
		return this;
    }

	public uiTextSetup ColorHint(string color)
	{
		textControl.ColorHint = textControl.ParseColor(color);
		return this;
    }

	// Content: Font
	public uiTextSetup FontSize(float size)
	{
		textControl.Font.Size = size;
		return this;
	}

	public uiTextSetup FontSize(string size)
	{
		textControl.Font.Size = textControl.ParseValue(size);
		return this;
	}
	public uiTextSetup FontFamily(string family)
	{
		textControl.Font.FamilyName = family;
		return this;
	}
	public uiTextSetup FontStyle(uiFontStyle style)
	{
		textControl.Font.Style = style;
		return this;
	}
	public uiTextSetup FontBold()
	{
		// This replaces the whole style, so FontItalic followed by FontBold leaves only bold;
		// FontBoldItalic sets both.
		textControl.Font.Style = uiFontStyle.Bold;
		return this;
	}
	public uiTextSetup FontItalic()
	{
		textControl.Font.Style = uiFontStyle.Italic;
		return this;
	}
	public uiTextSetup FontBoldItalic()
	{
		textControl.Font.Style = uiFontStyle.BoldItalic;
		return this;
	}

	#endregion
}
