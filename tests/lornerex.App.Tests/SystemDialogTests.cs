/*
 * Drives uiEngine_Platform with a Skia raster surface. Three F1 presses open the system dialog,
 * and after a repaint the DrawCell events of the uiLog table show the error written through
 * bbApp.Progress. Its row holds the message text and an icon in the type column. Toggle closes the
 * dialog at the end, because the bbApp state is shared with the other tests in the collection.
 */
using lornerex.App.UI;
using SkiaSharp;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class SystemDialogTests
{
    private static T Find<T>(uiObject o) where T : uiObject
    {
        if (o is T t) return t;
        T found = null;
        // Returns the first match depth-first; ??= stops the search from replacing a match found
        // earlier.
        o.Children.ForEach(c => found ??= Find<T>(c));
        return found;
    }

    [Fact]
    public void F1ThreeTimesOpensTheSystemDialogWhoseLogTablePaintsItsRows()
    {
        using var surface = SKSurface.Create(new SKImageInfo(1200, 800));
        uiEngine_Platform.Paint(surface.Canvas);
        uiEngine_Platform.Start();
        bbApp.Media = new lornerex.App.UI.Desktop.bbMedia_Desktop();   // as bbApp_Desktop.Start sets it
        bbApp.Progress.WriteError("system dialog test error");

        for (int i = 0; i < 3; i++) uiEngine_Platform.KeyPress(uiKeys.F1);
        uiEngine_Platform.Animate();
        var log = Find<uiLog>(uiDialog_System.Current);
        var cells = new List<(string column, object value)>();
        // The handler is attached after the dialog opens and before the repaint, so only cells
        // drawn by that repaint are collected.
        log.Table.DrawCell += (s, e) => cells.Add((e.Column.PropertyName, e.Value));

        // Invalidate marks the screen for redraw so that the following Paint actually draws the
        // table.
        uiEngine_Platform.Invalidate();
        uiEngine_Platform.Animate();
        uiEngine_Platform.Paint(surface.Canvas);

        // The error's row: its type column holds the error icon (a program content file, blank here).
        Assert.Contains(cells, c => c.column == "Message" && (string)c.value == "system dialog test error");
        Assert.Contains(cells, c => c.column == "MessageType" && c.value is uiBitmapResource);
        // Toggle closes the dialog again so it is not left open for the tests that follow.
        uiDialog_System.Toggle();
    }
}
