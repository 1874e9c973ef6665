using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Host-defined action shown in report view toolbar (see uiReportView.SetActions).
/// The host provides localized caption and handles the click itself.
/// </summary>
public class uiReportViewAction
{
    /// <summary>
    /// Gets or sets action caption (localize using bbLoc - forms do not know their language).
    /// </summary>
    public string Caption { get; set; } = "";

    /// <summary>
    /// Gets or sets if the action is enabled.
    /// </summary>
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating if the action is drawn accented (colored) - see <see cref="uiReportView.AccentColor"/>.
    /// </summary>
    public bool Accent { get; set; }

    /// <summary>
    /// Gets or sets action color.
    /// </summary>
    public SKColor? Color { get; set; }

    /// <summary>
    /// Gets or sets action code.
    /// </summary>
    public Action OnClick { get; set; } = () => { };
}
