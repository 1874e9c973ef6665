/*
 * List element exposing its Vector2D position and its position relative to a given node.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Views.Components
{
    public interface IScrollableListComponentElement
    {
        Vector2D Position { get; }

        Vector2D GetRelativePosition(AbstractNode node);
    }
}
