/*
 * Builds a license dialog that lists details in a two-column grid of label and value rows, with
 * buttons to load a license file, save an offline request file and remove the license. The private
 * constructor lays out the rows and buttons once, then UpdateView fills each row from the 쯎 calls
 * and shows or hides rows and the license-only buttons. Each button handler starts an async method
 * that works inside a try block and reports exceptions through uiDialog_Error. Load and remove
 * refresh the view afterwards. Outside code opens the dialog through ShowAsync.
 */
using a;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using SkiaSharp;
using System;
using System.IO;
using System.Threading.Tasks;
using 쯒;

namespace lornerex.NorvaBex.App;

internal class LicenseDialog : 쯼
{
    /// <summary>
    /// Localized texts, each built from three nj values at Low priority and cast to string where
    /// used: the dialog title and caption, row labels, status texts, button captions, and the
    /// file-picker and confirm texts.
    /// </summary>
    private static readonly bbLoc TitleText = new bbLoc(nj.쮢쯮(), nj.쮢쮶(), bbLocalizationPriority.Low, nj.쮢쮇());
    private static readonly bbLoc CaptionText = new bbLoc(nj.쮢쯘(), nj.쮹쯲(), bbLocalizationPriority.Low, nj.쮢쯄());
    private static readonly bbLoc LabelStatus = new bbLoc(nj.쮢쯳(), nj.쮢쮿(), bbLocalizationPriority.Low, nj.쮢쮥());
    private static readonly bbLoc LabelDetail1 = new bbLoc(nj.쮢쯠(), nj.쮢쮒(), bbLocalizationPriority.Low, nj.쮢쯙());
    private static readonly bbLoc LabelDetail2 = new bbLoc(nj.쮢쮁(), nj.쮢쮙(), bbLocalizationPriority.Low, nj.쮢쯔());
    private static readonly bbLoc LabelDetail3 = new bbLoc(nj.쯣쯒(), nj.쯣쯚(), bbLocalizationPriority.Low, nj.쯣쮉());
    private static readonly bbLoc LabelDetail4 = new bbLoc(nj.쯣쯪(), nj.쯣쮜(), bbLocalizationPriority.Low, nj.쯣쯛());
    private static readonly bbLoc LabelExpiry = new bbLoc(nj.쯣찀(), nj.쯣쮹(), bbLocalizationPriority.Low, nj.쯣쮩());
    private static readonly bbLoc LabelDaysLeft = new bbLoc(nj.쯣쮢(), nj.쯣쯣(), bbLocalizationPriority.Low, nj.쯣쯦());
    private static readonly bbLoc LabelInfo = new bbLoc(nj.쯣쯬(), nj.쯣쮲(), bbLocalizationPriority.Low, nj.쯣쮝());
    private static readonly bbLoc StatusOverride = new bbLoc(nj.쯣쯶(), nj.찀쯏(), bbLocalizationPriority.Low, nj.쯣쮯());
    private static readonly bbLoc StatusEmpty = new bbLoc(nj.쯣쮮(), nj.쯣쯸(), bbLocalizationPriority.Low, nj.쯣쮨());
    private static readonly bbLoc ButtonFirst = new bbLoc(nj.쯣쮫(), nj.쯣쯼(), bbLocalizationPriority.Low, nj.쯣쯻());
    private static readonly bbLoc ButtonSecond = new bbLoc(nj.쯣쯑(), nj.쯣쯰(), bbLocalizationPriority.Low, nj.쯣쮺());
    private static readonly bbLoc ButtonLoad = new bbLoc(nj.쯣쯏(), nj.쯣쮗(), bbLocalizationPriority.Low, nj.쯣쯞());
    private static readonly bbLoc ButtonSaveRequest = new bbLoc(nj.쯣쮄(), nj.쯣쯫(), bbLocalizationPriority.Low, nj.쯣쮣());
    private static readonly bbLoc ButtonRemove = new bbLoc(nj.쯣쯎(), nj.쯣쮻(), bbLocalizationPriority.Low, nj.쯣쯀());
    private static readonly bbLoc PickFileTitle = new bbLoc(nj.쯣쮅(), nj.쯣쯟(), bbLocalizationPriority.Low, nj.쯣쯕());
    private static readonly bbLoc LoadedMessage = new bbLoc(nj.쯣쯨(), nj.쯣쮍(), bbLocalizationPriority.Low, nj.쯣쮰());
    private static readonly bbLoc SaveFileTitle = new bbLoc(nj.쯣쯅(), nj.쯣쮑(), bbLocalizationPriority.Low, nj.쯣쮡());
    private static readonly bbLoc SavedMessage = new bbLoc(nj.쯣쮓(), nj.쯣쯵(), bbLocalizationPriority.Low, nj.쯣쮳());
    private static readonly bbLoc ConfirmTitle = new bbLoc(nj.쯣쮈(), nj.쯣쯽(), bbLocalizationPriority.Low, nj.쯣쯾());
    private static readonly bbLoc ConfirmMessage = new bbLoc(nj.쯣쮤(), nj.쯣쮽(), bbLocalizationPriority.Low, nj.쯣쯥());
    private static readonly bbLoc ConfirmButton = new bbLoc(nj.쯣쯤(), nj.쮉쯕(), bbLocalizationPriority.Low, nj.쯣쯌());

    /// <summary>
    /// One row per detail, filled and shown or hidden by UpdateView.
    /// </summary>
    private InfoRow rowStatus;
    private InfoRow rowDetail1;
    private InfoRow rowDetail2;
    private InfoRow rowDetail3;
    private InfoRow rowDetail4;
    private InfoRow rowExpiry;
    private InfoRow rowDaysLeft;
    private InfoRow rowInfo;
    /// <summary>
    /// Counts the rows added so far, so each AddRow call takes the next grid row.
    /// </summary>
    private int rowIndex;
    private uiObject grid;
    /// <summary>
    /// Only these three buttons are kept in fields, because UpdateView toggles them. The load and
    /// save-request buttons are never hidden.
    /// </summary>
    private uiButton buttonFirst;
    private uiButton buttonRemove;
    private uiButton buttonSecond;

    private LicenseDialog()
        : base((string)TitleText, null, null)
    {
        쮉().Setup.Hide();
        쯚().Setup.Caption(CaptionText);

        var content = Content.Add<uiObject>(o => o.Setup.Layout_Dock_Top().Width_ContentOrFit(nj.쯞쯺(), nj.쯞쯷()).Height_Content());
        // A grid of 2 columns by 8 rows, matching the eight AddRow calls below, which fill row
        // indices 0 to 7.
        grid = content.Add<uiObject>(o => o.Setup.Layout_Dock_Top().Width_Content().Height_Content().Grid(2, 8, uiSizeMode.Content, uiSizeMode.Content));

        rowStatus = AddRow((string)LabelStatus);
        rowDetail1 = AddRow((string)LabelDetail1);
        rowDetail2 = AddRow((string)LabelDetail2);
        rowDetail3 = AddRow((string)LabelDetail3);
        rowDetail4 = AddRow((string)LabelDetail4);
        rowExpiry = AddRow((string)LabelExpiry);
        rowDaysLeft = AddRow((string)LabelDaysLeft);
        rowInfo = AddRow((string)LabelInfo);
        // An empty docked object with a set height, placed between the grid and the buttons.
        content.Add<uiObject>(o => o.Setup.Layout_Dock_Top().Width_Fit().Height(nj.쯚쮷()));

        buttonFirst = 쯨.쯒(content, (string)ButtonFirst, _ => 쯎.쯑(), false, false, false, false);
        buttonSecond = 쯨.쯒(content, (string)ButtonSecond, _ => 쯎.쯰(), false, false, false, false);
        쯨.쯒(content, (string)ButtonLoad, OnLoadClick, false, false, false, false);
        쯨.쯒(content, (string)ButtonSaveRequest, OnSaveRequestClick, false, false, false, false);
        buttonRemove = 쯨.쯒(content, (string)ButtonRemove, OnRemoveClick, false, false, true, false);

        // Fills the rows once at construction. Load and remove call it again after they run.
        UpdateView();
    }

    private InfoRow AddRow(string text)
    {
        // Post-increment: the first call gets index 0 and leaves rowIndex at 1. The label goes to
        // column 0 and the value to column 1 of that row.
        var index = rowIndex++;
        return new() { Label = grid.Add<uiText>(t => t.Setup.Layout_Grid(0, index, 1, 1, align: uiAlign.Left).Width_Content().Height_Content().ColorForeground(쯨.쯣).Margin(nj.쯞쮵()).Text(text)), Value = grid.Add<uiText>(t => t.Setup.Layout_Grid(1, index, 1, 1, align: uiAlign.Left).Width_Content().Height_Content().ColorForeground(쯨.쯬).Margin(nj.쮢쯕())) };
    }

    private void UpdateView()
    {
        // Status takes the first match: StatusOverride when 쯎.쮜() is true, otherwise StatusEmpty
        // when 쯎.쮹() is null or whitespace, otherwise the text from 쯎.쮩().
        var licensed = 쯎.쯪(); var status = 쯎.쮜() ? (string)StatusOverride : (string.IsNullOrWhiteSpace(쯎.쮹()) ? (string)StatusEmpty : 쯎.쮩());

        rowStatus.Set(status);
        // Passing null hides the row, so all four detail rows disappear when licensed is false.
        rowDetail1.Set(licensed ? 쯎.쮲() : null);
        rowDetail2.Set(licensed ? 쯎.쯬() : null);
        rowDetail3.Set(licensed ? 쯎.쮝() : null);
        rowDetail4.Set(licensed ? 쯎.쯶() : null);

        if (licensed)
        {
            var daysLeft = 쯎.쯸();
            // Colour by days left: 10 gives the parsed colour, 20 gives 쯨.쯦, and 30 gives 쯨.쯬. The
            // same colour is applied to both the expiry value and the days-left value.
            var color = daysLeft < 14 ? SKColor.Parse(nj.쮉쮻()) : daysLeft < 28 ? 쯨.쯦 : 쯨.쯬;

            // Converted to local time before formatting with the nj format string.
            rowExpiry.Set(쯎.쮮().ToLocalTime().ToString(nj.쮢쮦()));
            rowExpiry.Value.Setup.ColorForeground(color);

            rowDaysLeft.Set(daysLeft.ToString());
            rowDaysLeft.Value.Setup.ColorForeground(color);
        }
        else
        {
            // Both rows are hidden when licensed is false.
            rowExpiry.Set(null);
            rowDaysLeft.Set(null);
        }

        // Set whatever licensed is; a blank value hides the row.
        rowInfo.Set(쯎.쯦());

        // These three buttons are shown only while licensed is true.
        SetVisible(buttonFirst, licensed);
        SetVisible(buttonSecond, licensed);
        SetVisible(buttonRemove, licensed);
    }

    private static void SetVisible(uiObject target, bool visible)
    {
        if (visible)
            target.Setup.Show();
        else
            target.Setup.Hide();
    }

    private async Task RemoveLicenseAsync()
    {
        // Declining the confirm returns before UpdateView, so the view stays as it was.
        if (!await uiDialog_Confirm.Show((string)ConfirmTitle, (string)ConfirmMessage, (string)ConfirmButton))
            return;

        try
        {
            쯎.쯼();

            // After the call, a non-blank 쯎.쮹() causes the text from 쯎.쮩() to be shown in a
            // message.
            if (!string.IsNullOrWhiteSpace(쯎.쮹()))
                await uiDialog_Message.Show(this, 쯎.쮩(), null);
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex, null);
        }

        // Runs after success and after a caught exception alike, so the rows match whatever state
        // remains.
        UpdateView();
    }

    private async Task LoadLicenseAsync()
    {
        try
        {
            // A single pick with one nj filter, and multi-select is false.
            var files = await bbApp.Storage.PickFilesAsync((string)PickFileTitle, [nj.쯞쮸()], false);

            // Cancelling returns from the whole method, so UpdateView at the end is skipped.
            if (files.Length == 0)
                return;

            // Only the first picked file is used.
            쯎.쯪(files[0]);

            await uiDialog_Message.Show(this, (string)LoadedMessage, null);
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex, null);
        }

        UpdateView();
    }

    private async Task SaveOfflineRequestAsync()
    {
        try
        {
            // Filename from this result is offered as the default save name, and its Data bytes
            // are written unchanged.
            var request = 쯎.쮜(nj.쮲());
            string? path;

            // A null path means the save picker was cancelled, so nothing is written and no
            // message is shown.
            if ((path = await bbApp.Storage.PickSaveFileAsync((string)SaveFileTitle, request.Filename, [nj.쯞쮾()])) != null)
            {
                await File.WriteAllBytesAsync(path, request.Data);

                await uiDialog_Message.Show(this, (string)SavedMessage, null);
            }
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex, null);
        }
    }

    /// <summary>
    /// The constructor is private, so outside code gets an instance only here. The new dialog is
    /// passed to 쯼.쯒 and awaited.
    /// </summary>
    public static async Task ShowAsync() => await 쯼.쯒(new LicenseDialog());

    /// <summary>
    /// The returned task is discarded, so the click handler returns at once while the work goes on.
    /// </summary>
    private void OnLoadClick(uiButton button) => _ = LoadLicenseAsync();
    private void OnSaveRequestClick(uiButton button) => _ = SaveOfflineRequestAsync();
    private void OnRemoveClick(uiButton button) => _ = RemoveLicenseAsync();

    /// <summary>
    /// Pairs the label and value texts that share one grid row.
    /// </summary>
    private struct InfoRow
    {
        public uiText Label;
        public uiText Value;

        /// <summary>
        /// Non-blank text shows both cells and sets the value. Null, empty or whitespace hides both
        /// cells and leaves the old value text in place, hidden until the next non-blank Set.
        /// </summary>
        public void Set(string? text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                Label.Setup.Show();
                Value.Setup.Show();
                Value.Setup.Text(text);
                return;
            }

            Label.Setup.Hide();
            Value.Setup.Hide();
        }
    }
}
