using lornerex.App.UI;
using SkiaSharp;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The main shell's navigation: a page opened from another goes back to it; back with no history leads home.</summary>
[Collection("bbApp")]
public class ShellNavigationTests
{
    public ShellNavigationTests(AppFixture app) { }

    private static uiObject Shown(ShellCore.MainShell shell) => shell.ContentPanel.Children.GetCopy().Single();

    [Fact]
    public void APageOpenedFromAnotherGoesBackToItAndBackWithoutHistoryLeadsHome()
    {
        var shell = new ShellCore.MainShell();
        shell.ShowHome();
        var home = Shown(shell);
        // From the menu (history cleared), then the version page from there (pushed).
        shell.ShowVehicles();
        var vehicles = Shown(shell);
        shell.ShowVersionPage();
        Assert.IsType<ShellPages.VersionPage>(Shown(shell));

        // A right click is back.
        var back = new uiEvent_Click(SKPoint.Empty, uiTouchSource.Mouse_Right);
        bool handled = false;
        shell.Click(back, ref handled);
        Assert.True(handled);
        Assert.Same(vehicles, Shown(shell));
        shell.Click(back, ref handled);
        Assert.Same(home, Shown(shell));
    }
}
