/*
 * A settable id, scene node and 2D position for one symbol to be drawn.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Reels.Render
{
    public interface IDrawSymbolInfo
    {
        int Id { get; set; }
        AbstractNode Symbol { get; set; }
        Vector2D Position { get; set; }
    }
}
