/*
 * Badge view contract that takes text and a remaining time, and reports through HasTimer whether
 * it has a timer.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Badges.Views
{
    public interface IFreeRoundBadgeView : IContentView, IDisposableOwner
    {
        bool HasTimer { get; }

        void SetText(string text);
        void SetTimeLeft(long timeLeft);
    }
}
