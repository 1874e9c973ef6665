/*
 * Declares a loading fog view that appears and disappears in a given AnimationDirection.
 */
using BB.Assets;
using BB.Features.Views;
using ContentSystem.Scenes;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandsLoadingFogView : IContentView
    {
        void Appear(AnimationDirection direction);
        void Disappear(AnimationDirection direction);
    }
}
