/*
 * View contract for the loading fog. It appears and disappears in a given AnimationDirection.
 */
using BB.Assets;
using BB.Features.Views;
using ContentSystem.Scenes;

namespace BB.App.Facelift.World.View
{
    public interface ILoadingFogView : IContentView, IDisposableOwner
    {
        void Appear(AnimationDirection direction);
        void Disappear(AnimationDirection direction);
    }
}
