/*
 * Shows one grid row of a grey label, a grey "/" separator and a value. Label and Value read and
 * write the first and third texts, and ValueColor recolours only the value text.
 */
using lornerex.App.UI;
using SkiaSharp;

namespace ShellCore;

internal class LabelValueRow : uiObject
{
	private uiText labelText;

	private uiText separatorText;

	private uiText valueText;

	public LabelValueRow(string? name = null, uiStyle? style = null)
		: base(name, style)
	{
		// Column 0 is fixed at 20% of the row, column 2 fits the remaining width, and column 1
		// keeps its default size for the separator.
		base.Setup.Layout_Flow().Grid(3).GridCol(0, uiSizeMode.Fixed, "20%").GridCol(2, uiSizeMode.Fit, 1f).Width_Fit().Height_Content();
		labelText = Add(delegate(uiText text)
		{
			text.Setup.Layout_Grid(0).Padding(0f).Width_Fit().Height_Content().ColorForeground(SKColor.Parse("#555"));
		});
		separatorText = Add(delegate(uiText text)
		{
			text.Setup.Layout_Grid(1).Padding(0f).Width_Content().Height_Content().Text("/").ColorForeground(SKColor.Parse("#555"));
		});
		valueText = Add(delegate(uiText text)
		{
			text.Setup.Layout_Grid(2).Padding(0f).Width_Fit().Height_Content();
		});
	}

	public LabelValueRow Configure(string label, string value)
	{
		return this;
	}

	public string Label
	{
		get
		{
			return labelText.Text;
		}
		set
		{
			labelText.Text = value;
		}
	}

	public string Value
	{
		get
		{
			return valueText.Text;
		}
		set
		{
			valueText.Text = value;
		}
	}

	public SKColor ValueColor
	{
		set
		{
			valueText.ColorForeground = value;
		}
	}
}
