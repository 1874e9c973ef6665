using lornerex.App.Localization;
using lornerex.App.UI;
using 쯒;

namespace ShellCore;

/// <summary>The subtitle of a form section (<c>iduLayoutSection.AddSubtitle</c>): a text line below the section's title.</summary>
internal class SectionSubtitle : uiText
{
	public SectionSubtitle(string c = null, uiStyle g = null) : base(c, g)
	{
	}

	public static SectionSubtitle Add(uiObject c, bbLoc? text)
	{
		var subtitle = c.Add<SectionSubtitle>(t => t.Setup
			.Layout_Dock_Top(uiAlign.Stretch)
			.Width_Fit()
			.Height_Content()
			.ColorForeground(쯨.쯣)
			.Wrap(true)
			.Padding(c.ParseValue(NorvaBex.App.Layout.iduLayout.SubtitleSpacing)));
		if (text is not null)
			subtitle.LocBind(text, value => subtitle.Text = value);
		return subtitle;
	}
}
