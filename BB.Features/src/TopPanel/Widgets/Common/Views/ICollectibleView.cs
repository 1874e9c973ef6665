/*
 * Collectible view: plays an awaitable collect animation and gives a collect position relative to
 * a node.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.TopPanel.Widgets.Common.Views
{
    public interface ICollectibleView : IContentView
    {
        Task CollectAnimationAsync();

        Vector2D GetRelativeCollectPosition(AbstractNode node);
    }
}
