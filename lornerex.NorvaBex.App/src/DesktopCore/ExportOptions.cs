/*
 * A dialog with an optional note and four check boxes for details, anonymizing, compressing and
 * protecting, which start checked, unchecked, checked and unchecked. Show builds the dialog and
 * waits for the base dialog's result. The caller then reads the choices through the four query
 * methods on the returned dialog, which is null unless the base Show returned true.
 */
namespace DesktopCore;

using lornerex.App.Localization;
using lornerex.App.UI;

/// <summary>The choices of an evaluation export: the evaluation's details, anonymized, compressed, password-protected.</summary>
internal class ExportOptions : uiDialogWindow
{
    private static readonly bbLoc locCaption = new(nameof(locCaption), nameof(locCaption), bbLocalizationPriority.Normal);
    private static readonly bbLoc locDetails = new(nameof(locDetails), nameof(locDetails), bbLocalizationPriority.Normal);
    private static readonly bbLoc locAnonymize = new(nameof(locAnonymize), nameof(locAnonymize), bbLocalizationPriority.Normal);
    private static readonly bbLoc locCompress = new(nameof(locCompress), nameof(locCompress), bbLocalizationPriority.Normal);
    private static readonly bbLoc locProtect = new(nameof(locProtect), nameof(locProtect), bbLocalizationPriority.Normal);

    private readonly uiCheckText details, anonymize, compress, protect;

    public ExportOptions(string note) : base(locCaption.GetText())
    {
        WindowControl.Setup.Width_Fit().Height_Fit();
        // A null or empty note adds no text control at all.
        if (!string.IsNullOrEmpty(note))
            Content.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height_Content().Wrap(true).Text(note));
        details = Add(locDetails, true);
        anonymize = Add(locAnonymize, false);
        compress = Add(locCompress, true);
        protect = Add(locProtect, false);
    }

    private uiCheckText Add(bbLoc caption, bool value)
        => Content.Add<uiCheckText>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption(caption.GetText()).Checked(value));

    public bool IncludeDetails() => details.IsChecked;
    public bool Anonymize() => anonymize.IsChecked;
    public bool Compress() => compress.IsChecked;
    public bool Protect() => protect.IsChecked;

    /// <summary>The options chosen, or null when cancelled.</summary>
    public static async Task<ExportOptions?> Show(string note)
    {
        var dialog = new ExportOptions(note);
        // The dialog is returned only when the awaited result is true, so its boxes are read after
        // it has closed.
        return await Show(dialog) ? dialog : null;
    }
}
