/*
 * Arranges children in a wrapping flow inside a white, grey-bordered box with rounded corners and
 * padding, sized from its content.
 */
using lornerex.App.UI;
using SkiaSharp;

namespace ShellCore;

internal class TagContainer : uiObject
{
	public TagContainer(string? name = null, uiStyle? style = null)
		: base(name, style)
	{
		ApplyStyle();
	}

	private void ApplyStyle()
	{
		base.Setup.Layout_Flow(wrap: true).Width_ContentOrFit("15%", "100%").Height_Content("24rpx")
			.Padding(new uiMetric(8f, 3f, 8f, 3f))
			.Spacing("13rpx")
			.Rounding("13rpx")
			.Border(SKColor.Parse("#CCC"))
			.ColorBackground(SKColors.White);
	}
}
