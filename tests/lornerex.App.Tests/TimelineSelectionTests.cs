using lornerex.App.UI;
using SkiaSharp;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class TimelineSelectionTests
{
    public TimelineSelectionTests(AppFixture app) { }

    /// <summary>
    /// A left press starts the selection at the pointer; dragging to the right moves its end with
    /// the pointer, so the selection grows to the time under the pointer.
    /// </summary>
    [Fact]
    public void DraggingWithTheLeftButtonMovesTheSelectionEndToThePointer()
    {
        using var surface = SKSurface.Create(new SKImageInfo(400, 300));
        uiEngine_Platform.Paint(surface.Canvas);

        var timeline = uiEngine.Root.Add<uiTimeline>(t => t.Setup.Layout_Dock_Fill().Padding(0f));
        uiEngine_Platform.Start();
        uiEngine_Platform.Invalidate();
        uiEngine_Platform.Animate();
        uiEngine_Platform.Paint(surface.Canvas);
        try
        {
            var ctx = timeline.PaintContext;
            bool handled = false;
            timeline.Touch(new uiEvent_Touch(new SKPoint(100, 50), uiTouchSource.MouseLeft), ref handled);
            Assert.Equal(timeline.SelectionTimeBegin, timeline.SelectionTimeEnd);

            handled = false;
            timeline.Move(new uiEvent_Move(new SKPoint(100, 50), new SKPoint(300, 50), uiTouchSource.MouseLeft), ref handled);

            Assert.True(handled);
            Assert.Equal(ctx.Utc(ctx.AxisX.ReverseToTime(300)), timeline.SelectionTimeEnd);
            Assert.True(timeline.SelectionTimeEnd > timeline.SelectionTimeBegin);
        }
        finally
        {
            timeline.Remove();
        }
    }
}
