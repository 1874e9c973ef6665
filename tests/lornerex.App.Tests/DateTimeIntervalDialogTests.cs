/*
 * Opens the date-time interval dialog for a named time zone and types a start time that falls in
 * the hour skipped by the spring clock change. It checks that OK then shows a message dialog and
 * leaves the dialog open. FindAll walks the ui tree from uiEngine.Root to locate the dialogs and
 * their controls.
 */
using lornerex.App.UI;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class DateTimeIntervalDialogTests
{
    private static List<T> FindAll<T>(uiObject o, List<T> found = null) where T : uiObject
    {
        found ??= new List<T>();
        if (o is T t) found.Add(t);
        // The walk is depth-first with each parent before its children, so inputs[0] is the first
        // text control in tree order.
        o.Children.ForEach(c => FindAll(c, found));
        return found;
    }

    [Fact]
    public async Task TimeSkippedByTheSpringShiftIsReportedAsInvalid()
    {
        bbApp.Media = new lornerex.App.UI.Desktop.bbMedia_Desktop();   // as bbApp_Desktop.Start sets it
        var shown = uiDialog_DateTimeInterval.Show(null, null, "Europe/Prague", withTime: true);
        var dialog = FindAll<uiDialog_DateTimeInterval>(uiEngine.Root).Single();
        var inputs = FindAll<uiControlText>(dialog);
        // On 29.3.2026 Prague clocks go from 2:00 straight to 3:00.
        inputs[0].Value = "29.3.2026 2:30";
        inputs[1].Value = "30.3.2026";

        FindAll<uiButton>(dialog).Single(b => b.Caption == "OK").PerformClick();

        var message = FindAll<uiDialog_Message>(uiEngine.Root).SingleOrDefault();
        Assert.NotNull(message);
        // The task returned by Show stays pending while the dialog is open, so the refused OK left
        // it running.
        Assert.False(shown.IsCompleted);

        message.DialogResult.Accept();
        dialog.DialogResult.Cancel();
        // Cancelling completes the task with null.
        Assert.Null(await shown);
    }
}
