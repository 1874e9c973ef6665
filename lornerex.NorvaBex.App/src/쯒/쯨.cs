using lornerex.App.UI;
using SkiaSharp;

namespace 쯒;

/// <summary>The traffic-light state of a row (vehicles): fine, warning, error.</summary>
internal enum TrafficLight
{
	쯒,
	쯚,
	쮉
}

/// <summary>
/// Building blocks and colours of the obfuscated screens: sections with a header, panels, text
/// lines, buttons, label/value rows, lists of records, and the texts and icons of day counts and
/// states.
/// </summary>
internal static class 쯨
{
	/// <summary>Sidebar: background, gradient start and end, text.</summary>
	public static readonly SKColor SidebarBack = SKColor.Parse("#1F3A5F");
	public static readonly SKColor SidebarGradientStart = SKColor.Parse("#24466F");
	public static readonly SKColor SidebarGradientEnd = SKColor.Parse("#16293F");
	public static readonly SKColor SidebarText = SKColors.White;

	/// <summary>Notice, note, error, warning and success colours.</summary>
	public static readonly SKColor 쯣 = SKColors.Gray;
	public static readonly SKColor NoteColor = SKColors.DimGray;
	public static readonly SKColor 쯦 = SKColors.Firebrick;
	public static readonly SKColor 쯬 = SKColors.DarkOrange;
	public static readonly SKColor SuccessColor = SKColors.ForestGreen;

	/// <summary>A panel of the page, under the last one.</summary>
	public static uiObject AddPanel(uiObject c) =>
		c.Add<uiObject>(p => p.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Padding("8dip").Spacing("4dip"));

	/// <summary>A section header with its text.</summary>
	public static uiObject AddSectionHeader(uiObject c, out uiText header, string text)
	{
		uiText t = null;
		var row = c.Add<uiObject>(p =>
		{
			p.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Margin("0 12dip 0 0");
			t = p.Add<uiText>(x => x.Setup.Layout_Flow().Width_Fit().Height_Content().Text(text).FontSize("16px").FontBold());
		});
		header = t;
		return row;
	}

	/// <summary>A header text line.</summary>
	public static uiObject AddHeaderLine(uiObject c, string text) =>
		c.Add<uiText>(x => x.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Text(text).FontBold());

	/// <summary>A text line in a colour; bold when <paramref name="bold"/>.</summary>
	public static uiText AddTextLine(uiObject c, string text, SKColor? color, bool bold)
	{
		return c.Add<uiText>(x =>
		{
			x.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Text(text ?? "").Wrap(true);
			if (color.HasValue) x.Setup.ColorForeground(color.Value);
			if (bold) x.Setup.FontBold();
		});
	}

	/// <summary>
	/// A button: <paramref name="selected"/> shows it as chosen, <paramref name="warning"/> in the
	/// warning colour, <paramref name="danger"/> in the error colour, <paramref name="disabled"/> greyed.
	/// </summary>
	public static uiButton 쯒(uiObject c, string caption, Action<uiButton> onClick, bool selected, bool warning = false, bool danger = false, bool disabled = false)
	{
		var button = c.Add<uiButton>(b =>
		{
			b.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Caption(caption ?? "");
			if (onClick != null) b.Setup.OnClick(onClick);
			if (selected) b.Setup.ColorNormalBack(AppColors.AccentNormal).ColorHoverBack(AppColors.AccentHover).ColorPressedBack(AppColors.AccentPressed);
			if (warning) b.Setup.ColorNormalFore(쯬);
			if (danger) b.Setup.ColorNormalFore(쯦);
		});
		button.IsEnabled = !disabled;
		return button;
	}

	/// <summary>A label/value row.</summary>
	public static uiObject AddLabelValue(uiObject c, string label, string value) => AddRecord(c, label, value, null);

	/// <summary>A record of a list (<see cref="AddRecordList"/>): label and value, the value in a colour.</summary>
	public static uiObject AddRecord(uiObject c, string label, string value, SKColor? color)
	{
		return c.Add<uiObject>(r =>
		{
			r.Setup.Layout_Dock_Top().Width_Fit().Height_Content();
			r.Add<uiText>(x => x.Setup.Layout_Dock_Left().Width("12f").Height_Content().Text(label ?? "").ColorForeground(NoteColor));
			r.Add<uiText>(x =>
			{
				x.Setup.Layout_Dock_Fill().Height_Content().Text(value ?? "");
				if (color.HasValue) x.Setup.ColorForeground(color.Value);
			});
		});
	}

	/// <summary>A list of records.</summary>
	public static uiObject AddRecordList(uiObject c) =>
		c.Add<uiObject>(p => p.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Margin("12dip 0 0 0"));

	/// <summary>A separating line.</summary>
	public static void AddSeparator(uiObject c) => c.Add<uiLine>(l => l.Setup.Layout_Dock_Top());

	/// <summary>True for a set date (not the "never" value).</summary>
	public static bool IsSet(DateTime c) => c != DateTime.MinValue && c != DateTime.MaxValue;

	/// <summary>A day count as text; int.MaxValue and int.MinValue (no date) give "-".</summary>
	public static string FormatDays(int days) => days == int.MaxValue || days == int.MinValue ? "-" : days.ToString();

	/// <summary>A remaining day count as text (negative: overdue).</summary>
	public static string FormatRemainingDays(int days) => FormatDays(days);

	/// <summary>The icon of a state.</summary>
	public static RES_BITMAP GetIcon(TrafficLight c) => c switch
	{
		TrafficLight.쮉 => AppIcons.SymbolStop,
		TrafficLight.쯚 => AppIcons.SymbolWarning,
		_ => AppIcons.SymbolCheck
	};

	/// <summary>The name of a state (the tooltip of its icon).</summary>
	public static string GetName(TrafficLight c) => c.ToString();
}
