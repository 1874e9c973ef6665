using lornerex.App.UI;
using SkiaSharp;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class LayoutTests
{
    private static SKRect Bounds(uiObject o) => new SKRect(o.X, o.Y, o.X + o.Width.Size, o.Y + o.Height.Size);

    [Fact]
    public void EngineLaysOutDockGridAndMarginChildrenInTheWindow()
    {
        // The engine takes the view size from the canvas it paints on, then lays out the root.
        using var surface = SKSurface.Create(new SKImageInfo(400, 300));
        uiEngine_Platform.Paint(surface.Canvas);

        uiObject top = null, grid = null, a = null, b = null, wide = null, badge = null;
        var page = uiEngine.Root.Add<uiObject>(p =>
        {
            p.Setup.Layout_Dock_Fill().Padding(0f);
            top = p.Add<uiObject>(t => t.Setup.Layout_Dock_Top().Height(40f).Padding(0f));
            grid = p.Add<uiObject>(g => g.Setup.Layout_Dock_Fill().Padding(0f)
                .Grid(2, 2, uiSizeMode.Constant, uiSizeMode.Constant, 100f, 50f)
                .GridCol(1, uiSizeMode.Fit));
            a = grid.Add<uiObject>(c => c.Setup.Layout_Grid(0, 0).Size(30f, 20f));
            b = grid.Add<uiObject>(c => c.Setup.Layout_Grid(1, 1, align: uiAlign.Stretch, valign: uiAlign.Stretch).Size(10f, 10f).Width_Fit().Height_Fit());
            wide = grid.Add<uiObject>(c => c.Setup.Layout_Grid(0, 1, 2, 1, align: uiAlign.End).Size(60f, 20f));
            badge = p.Add<uiObject>(m => m.Setup.Layout_Margin_Center().Size(50f, 30f));
        });

        uiEngine_Platform.Start();
        uiEngine_Platform.Invalidate();
        Assert.Equal(uiEngineAnimateResult.Repaint, uiEngine_Platform.Animate());

        Assert.Equal(new SKRect(0, 0, 400, 300), Bounds(page));
        Assert.Equal(new SKRect(0, 0, 400, 40), Bounds(top));
        Assert.Equal(new SKRect(0, 40, 400, 300), Bounds(grid));
        // Column 0 is 100 wide, column 1 fits the rest (300); rows are 50 high.
        Assert.Equal(new SKRect(0, 0, 30, 20), Bounds(a));
        Assert.Equal(new SKRect(100, 50, 400, 100), Bounds(b));
        // Spanning both columns and aligned to the end of the 400 wide cell.
        Assert.Equal(new SKRect(340, 50, 400, 70), Bounds(wide));
        // Centred in the page.
        Assert.Equal(new SKRect(175, 135, 225, 165), Bounds(badge));

        page.Remove();
    }

    [Fact]
    public void TileLayoutKeepsTheColumnsThatFitAndStacksBelowTheTopMargin()
    {
        using var surface = SKSurface.Create(new SKImageInfo(400, 300));
        uiEngine_Platform.Paint(surface.Canvas);

        // 400 wide with 5 spacing: three tiles of 130, a bit over the 125 maximum, as four would be
        // under the 120 minimum.
        var tiles = new uiObject[4];
        var panel = uiEngine.Root.Add<uiObject>(p =>
        {
            p.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Padding(0f).Spacing(5f).Tiles(120f, 125f);
            for (int i = 0; i < tiles.Length; i++)
                tiles[i] = p.Add<uiObject>(t => t.Setup.Layout_Tile().Width_Fit().Height(30f).Margin(top: i < 3 ? 10f : 0f));
        });

        try
        {
            uiEngine_Platform.Start();
            uiEngine_Platform.Invalidate();
            uiEngine_Platform.Animate();

            Assert.Equal(new SKRect(0, 10, 130, 40), Bounds(tiles[0]));
            Assert.Equal(new SKRect(135, 10, 265, 40), Bounds(tiles[1]));
            Assert.Equal(new SKRect(270, 10, 400, 40), Bounds(tiles[2]));
            // The fourth goes under the first, below its bottom edge and the spacing.
            Assert.Equal(new SKRect(0, 45, 130, 75), Bounds(tiles[3]));
            Assert.Equal(new SKRect(0, 0, 400, 75), Bounds(panel));
        }
        finally
        {
            panel.Remove();
        }
    }
}
