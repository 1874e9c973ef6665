/*
 * Badge view contract whose only input is a remaining time in seconds.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Badges.Views
{
    public interface IClosingSoonBadgeView: IContentView, IDisposableOwner
    {
        void SetTimeLeft(long timeLeftSeconds);
    }
}
