using lornerex.App.UI;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class TextTruncationTests
{
    public TextTruncationTests(AppFixture app) { }

    /// <summary>
    /// A single-line text whose whole line fits its width is shown whole: no "..." and not
    /// truncated, even when the line and a "..." together would not fit.
    /// </summary>
    [Fact]
    public void ASingleLineTextThatFitsItsWidthIsShownWhole()
    {
        const string caption = "Driver card download";
        var text = uiEngine.Root.Add<uiText>(t => { t.IsSingleLine = true; t.Text = caption; });
        try
        {
            float lineWidth = text.Font.FontReference.NativeFont.GetGlyphWidths(caption).Sum();

            text.Measure(new uiSizeConstraint(lineWidth + 1 + text.Padding.Width, false), new uiSizeConstraint(100, false));

            Assert.False(text.IsTruncated);
            Assert.Equal(caption, Assert.Single(text.Lines).Text);
        }
        finally
        {
            text.Remove();
        }
    }
}
