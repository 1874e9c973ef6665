/*
 * Declares a background content view that updates by a float offset delta.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandBackgroundView : IContentView
    {
        void UpdateOffset(float offsetDelta);
    }
}
