/*
 * Disposable-owning content view placed by integer x and y coordinates.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneProgressSeparatorView : IContentView, IDisposableOwner
    {
        void SetPosition(int x, int y);
    }
}
