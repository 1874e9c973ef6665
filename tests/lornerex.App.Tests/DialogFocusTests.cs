using lornerex.App.UI;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class DialogFocusTests
{
    public DialogFocusTests(AppFixture app) { }

    /// <summary>
    /// Three dialogs open on top of each other (a dialog that opens another, which opens a picker):
    /// closing the top one gives the focus to the one right below it, which is still open.
    /// </summary>
    [Fact]
    public async Task ClosingTheTopOfThreeNestedDialogsFocusesTheOneBelowIt()
    {
        bbApp.Media = new lornerex.App.UI.Desktop.bbMedia_Desktop();   // as bbApp_Desktop.Start sets it
        var bottom = new uiDialog_Base();
        var middle = new uiDialog_Base();
        var top = new uiDialog_Base();
        var shownBottom = uiEngine.Root.ShowDialog(bottom);
        var shownMiddle = uiEngine.Root.ShowDialog(middle);
        var shownTop = uiEngine.Root.ShowDialog(top);
        Assert.Same(top, uiEngine.FocusedControl);

        top.DialogResult.Accept();
        await shownTop;
        Assert.Same(middle, uiEngine.FocusedControl);

        middle.DialogResult.Cancel();
        await shownMiddle;
        Assert.Same(bottom, uiEngine.FocusedControl);
        bottom.DialogResult.Cancel();
        await shownBottom;
    }
}
