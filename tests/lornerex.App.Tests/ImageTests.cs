using lornerex.App.UI;
using SkiaSharp;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class ImageTests
{
    [Fact]
    public void TiledImageWithSpacingBeyondTheTileSizePaints()
    {
        using var surface = SKSurface.Create(new SKImageInfo(400, 300));
        uiEngine_Platform.Paint(surface.Canvas);

        byte[] png;
        using (var bitmap = new SKBitmap(10, 10))
        {
            bitmap.Erase(SKColors.Red);
            using var data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100);
            png = data.ToArray();
        }
        // Spacing may be negative; here it overlaps the 10 px tiles by more than their size.
        var image = uiEngine.Root.Add<uiImage>(i => i.Setup.Layout_Margin_Center().Size(100f, 100f)
            .Bitmap(png).Mode(uiImageSizeMode.Tile).TileSpacing(-15f, -15f));
        uiEngine_Platform.Start();
        uiEngine_Platform.Invalidate();
        uiEngine_Platform.Animate();

        // A paint that does not end keeps the tree busy, so the image is removed only after it ended.
        var paint = Task.Run(() => uiEngine_Platform.Paint(surface.Canvas));
        Assert.True(paint.Wait(TimeSpan.FromSeconds(30)), "painting the tiled image does not end");
        image.Remove();
    }
}
