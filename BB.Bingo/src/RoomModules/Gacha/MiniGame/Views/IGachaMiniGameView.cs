/*
 * View contract for the Gacha mini-game screen. It combines the shared bingo mini-game view, a
 * content view that completes with a Unit result, and a warning timer view. A presenter drives it
 * in two ways. Awaitable calls play the pick, reward, egg and big-win animations. Synchronous
 * calls set up lives, egg progress, mixer items and a promo timer.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomModules.Gacha.Common.Models;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    interface IGachaMiniGameView: IBingoMiniGameView, IContentViewWithResult<Unit>, IWarningTimerView
    {
        ButtonNode Button { get; }
        Task PlayPickAnimationAsync();
        Task PlayWinRewardAnimationAsync(IContentView rewardView, string rewardText);
        Task PlayWinEggAnimationAsync(int index, IGachaMultiplierView multiplierView, IReadOnlyList<IContentView> barItems);
        /// <summary>
        /// Takes two arrays of reward views: one for display and one passed separately for the
        /// animation.
        /// </summary>
        Task PlayBigWinAnimationAsync(long amount, IContentView[] rewardViews, IContentView[] rewardViewsForAnimation);

        IReadOnlyList<IMixerItemView> MixerItems { get; }
        void UpdateEggsStates(int eggsAmount);
        int CalculateRewardsForBigWinAnimation();
        void FillLifes(GachaMinigameModel model, ILifeAnimationView lifeAnimationView);
        void FillEggProgress(GachaProgressBarModel progressBarModel, IContentView[] bigWinRewardView, bool hasPromo, string bigWinRewardText, string oldBigWinRewardText);
        void AddPromo(IGachaPromoTimerView promoTimerView);
    }
}
