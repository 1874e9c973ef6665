/*
 * A tooltip content view that shows in a container node at a world point, a world vector, a plain
 * position, a relative position, or with no position given. It can also be hidden.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.UI.Controls
{
    public interface ITooltip : IContentView, IDisposableOwner
    {
        void ShowInWorldPosition(ContainerNode node, Point position);
        void ShowInWorldPosition(ContainerNode node, Vector2D position);
        void ShowInPosition(ContainerNode node, Vector2D position);
        void ShowInRelativePosition(ContainerNode node, Vector2D position);
        void Show(ContainerNode node);
        void Hide();
    }
    
}
