/*
 * A level up popup yielding LevelUpPopupResult and implementing ICancallable. Its RewardShown and
 * CollectClicked events pass the popup itself as the first argument. Callers set the levels and
 * the reward and stars views, read them back as dictionaries keyed by LevelUpPopupReward, and
 * await the chest, reward, collect-button and close-delay steps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.LevelUp.Models;
using BB.Features.VisitAnimator.View;
using Monosyne.Scene.V3;

namespace BB.Features.LevelUp.Views
{
    internal interface ILevelUpPopup : IContentViewWithResult<LevelUpPopupResult>, ICancallable
    {
        event Action<ILevelUpPopup, LevelUpPopupReward> RewardShown;
        event Action<ILevelUpPopup, LevelUpPopupResult> CollectClicked;

        LevelUpPopupConfig Config { get; }

        IReadOnlyDictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>> RewardViews { get; }
        IReadOnlyDictionary<LevelUpPopupReward, ContainerNode> RewardFlyFromNodes { get; }
        IReadOnlyDictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView> StarsViews { get; }
        int RewardsWithStarsCount { get; }

        void SetLevels(LevelUpPopupLevelsModel levels);
        void ShowChests();
        Task AnimateChestsAsync();
        Task HideCollectButtonAsync();
        Task ShowRewardAsync(LevelUpPopupReward key, long value);
        /// <summary>
        /// Takes four lists, for coins, credits, powerups and status points, so Chests gets no
        /// reward views from this call.
        /// </summary>
        void SetRewardViews(IReadOnlyList<IFlyView> coins, IReadOnlyList<IFlyView> credits, 
            IReadOnlyList<IFlyView> powerups, IReadOnlyList<IFlyView> statusPoints);
        void SetStarsViews(IReadOnlyList<ILevelUpPopupWidgetStarsView> stars);
        void HideShareCheckBox();
        Task WaitCloseDelayAsync();
    }
}
