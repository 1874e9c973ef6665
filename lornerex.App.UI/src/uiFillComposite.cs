/*
 * Fills a rectangle by painting each layer in array order, so later layers draw over earlier ones.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiFillComposite : uiFill {
    public uiFill[] Layers { get; set; }

    public uiFillComposite(params uiFill[] layers) {
        Layers = layers;
    }

    public override void Paint(SKCanvas canvas, SKRect rect, float rounding = 0) {
        foreach (var layer in Layers) {
            layer.Paint(canvas, rect, rounding);
        }
    }
}
