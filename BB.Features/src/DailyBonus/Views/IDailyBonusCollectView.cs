/*
 * The daily bonus collect view. It shows credit and coin amounts, raises click and fly events, and
 * plays show, collect and reward-fly animations.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Views
{
    public interface IDailyBonusCollectView : IContentView, IDisposableOwner
    {
        event Action CollectClicked;
        event Action InfoClicked;
        event Action CreditsFly;
        event Action CoinsFly;

        IDailyBonusStatisticsViewComponent InfoTable { get; }

        /// <summary>
        /// Both With methods return the collect view interface, so amounts can be set in a chain
        /// before calling ShowAsync.
        /// </summary>
        IDailyBonusCollectView WithCredits(long credits);
        IDailyBonusCollectView WithCoins(long coins);

        Task ShowAsync();
        Task HideAsync();

        Task PlayCollectAnimationAsync();

        void ShowFtuePointer();
        void HideFtuePointer();

        /// <summary>
        /// Both fly methods animate a fly reward view toward a target node on a given canvas and
        /// can be cancelled by token.
        /// </summary>
        Task FlyCoinsRewardAnimationAsync(IFlyRewardView view, AbstractNode target, ContainerNode flyCanvas, CancellationToken token);
        Task FlyCreditsRewardAnimationAsync(IFlyRewardView view, AbstractNode target, ContainerNode flyCanvas, CancellationToken token);
        void SetScrollableLayout();
        void ToggleInfoWindow();
    }
}
