/*
 * Win popup for a tier, with a rewards component and a mode setting. Its win, hide and unlock
 * animations are separate awaitable, cancellable steps.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerWinPopupView : IContentView
    {
        IRewardsComponent RewardsComponent { get; }

        void SetMode(int modeIndex);
        Task ShowWinAnimationAsync(CancellationToken token);
        Task HideWinAnimationAsync(CancellationToken token);
        Task ShowUnlockAnimationAsync(CancellationToken token);
    }
}
