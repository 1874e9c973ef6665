/*
 * A star indicator view with a write-only milestone type that plays win, unlock and fireworks
 * animations. Four of them return awaitable tasks, while the fireworks animation returns void and
 * takes a sound flag.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.Stars.Views
{
    public interface IStarIndicatorView : IContentView, IDisposableOwner
    {
        StarMilestoneType Type { set; }
        float WinAnimationDuration { get; }
        float FireworksAnimationDuration { get; }

        Task ShowLastWinAnimationAsync();
        Task ShowUnlockAnimationAsync();
        Task ShowFirstWinAnimationAsync();
        Task ShowMiddleWinAnimationAsync();
        void ShowFireworksAnimation(bool withSound);
    }
}
