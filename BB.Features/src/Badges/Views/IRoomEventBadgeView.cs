/*
 * Badge view contract whose content is an EventBadgeModel that can be read and replaced.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Badges.Views
{
    public interface IRoomEventBadgeView: IContentView, IDisposableOwner
    {
        EventBadgeModel DataModel { get; set; }
    }
}
