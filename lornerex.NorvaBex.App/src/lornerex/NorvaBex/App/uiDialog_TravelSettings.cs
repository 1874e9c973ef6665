/*
 * Modal dialog that asks for two required text values. The private constructor builds two
 * captioned text fields. Accept shows a message while either field is blank and otherwise accepts.
 * The static Show returns both values trimmed as a tuple, or null when the awaited result is
 * false.
 */
using System.Threading.Tasks;
using lornerex.App.Localization;
using lornerex.App.UI;
using 쯒;

namespace lornerex.NorvaBex.App;

internal class uiDialog_TravelSettings : 쯒.쯼
{
    private static readonly bbLoc locTitle = new(
        a.nj.쮢쯇(),
        a.nj.쮢쯢(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯐());

    private static readonly bbLoc locFirstCaption = new(
        a.nj.쮢쮂(),
        a.nj.쮢쮙(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯱());

    private static readonly bbLoc locSecondCaption = new(
        a.nj.쮢쮛(),
        a.nj.쮢쮬(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯊());

    private static readonly bbLoc locMissingValues = new(
        a.nj.쮢쮷(),
        a.nj.쮢쮌(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯓());

    private uiControlText textFirst;

    private uiControlText textSecond;

    /// <summary>
    /// The constructor is private, so instances come only through Show, which reads the fields
    /// after the dialog ends.
    /// </summary>
    private uiDialog_TravelSettings() : base(locTitle)
    {
        var panel = Content.Add<uiObject>(o =>
        o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width(a.nj.쯞쯂()).Height_Content().Spacing(a.nj.쮜쯎()));

        textFirst = panel.Add<uiControlText>(t => t.Setup.Layout_Flow(uiAlign.Stretch).Width_Content().Caption(locFirstCaption));

        textSecond = panel.Add<uiControlText>(t => t.Setup.Layout_Flow(uiAlign.Stretch).Width_Content().Caption(locSecondCaption));
    }

    protected override void Accept()
    {
        // Null, empty and whitespace-only input all count as missing, and the early return skips
        // DialogResult.Accept().
        if (string.IsNullOrWhiteSpace(textFirst.Value) || string.IsNullOrWhiteSpace(textSecond.Value))
        {
            uiDialog_Message.Show(this, locMissingValues);
            return;
        }

        DialogResult.Accept();
    }

    public static async Task<(string First, string Second)?> Show()
    {
        var dialog = new uiDialog_TravelSettings();

        if (!await global::쯒.쯼.쯒(dialog)) return null;

        // Trimming happens only here, after Accept checked the untrimmed text, so "  abc " passes
        // and comes back as "abc"; a null Value falls back to a.nj.쮲().
        return (dialog.textFirst.Value?.Trim() ?? a.nj.쮲(), dialog.textSecond.Value?.Trim() ?? a.nj.쮲());
    }
}
