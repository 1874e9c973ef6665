/*
 * A star milestone view with a write-only type whose five animation methods all return void. It
 * exposes float durations for the fireworks, last-win and other win animations.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Stars.Views
{
    public interface IStarMilestoneView : IContentView, IDisposableOwner
    {
        StarMilestoneType Type { set; }
        float FireworksAnimationDuration { get; }
        float LastWinAnimationDuration { get; }
        float WinAnimationDuration { get; }

        void ShowFireworksAnimation(bool withSound);
        void ShowFirstWinAnimation();
        void ShowMiddleWinAnimation();
        void ShowLastWinAnimation();
        void ShowUnlockKeyAnimation();
    }
}
