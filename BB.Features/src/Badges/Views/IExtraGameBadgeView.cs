/*
 * Badge view contract with a single write-only Locked flag.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Badges.Views
{
    public interface IExtraGameBadgeView: IContentView, IDisposableOwner
    {
        bool Locked { set; }
    }
}
