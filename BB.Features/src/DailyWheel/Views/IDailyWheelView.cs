/*
 * Declares the daily wheel screen contract. Four parameterless Action events report button clicks
 * and an animation being shown. Properties expose the data model, the purchase button and the
 * scene nodes. Task-returning methods run the spin, stop, collect and enable animations for
 * callers to await. WithCircleView returns an IDailyWheelView, so it can be chained onto other
 * calls.
 */
using BB.Assets;
using BB.Features.LootInformation;
using BB.Features.Models.Rewards;
using BB.Features.OneReward.Views;

using ContentSystem.Scenes;
using Monosyne.Scene.V3;

using System;
using System.Threading.Tasks;

namespace BB.Features.DailyWheel.Views
{
    public interface IDailyWheelView : IContentView, IDisposableOwner, IDisposable, ILootInfoView
    {
        event Action SpinClicked;

        event Action CollectClicked;

        event Action JoinEliteClicked;

        event Action PrsRewardsAnimationShown;

        /// <summary>
        /// DataModel has a public setter, so the owner can replace the model after the view exists.
        /// </summary>
        DailyWheelDataModel DataModel { get; set; }

        IContentView PurchaseButton { get; }

        WedgeView[] Wedges { get; }

        ContainerNode LootTooltipPlaceholder { get; }

        IDailyWheelView WithCircleView(ICircleView view);

        Task HideAsync();

        Task SpinAsync();

        /// <summary>
        /// The sector is a plain int; the signature puts no range on it.
        /// </summary>
        Task StopAsync(int sector);

        Task CollectRewardAnimationAsync();

        Task EnableGoldSpinAsync();

        Task EnablePurchaseWithRewardAnimAsync();

        Task EnablePurchaseAsync();

        Task EnableEliteSpinAsync();

        void SetOneRewardView(IOneRewardTierView oneRewardView);

        void SetOneRewardViewForFlyIcon(IOneRewardTierView oneRewardView);

        void WithElite();

        void WithJoinElite();

        void ShowWinRewards(RewardModel reward, IContentView rewardView, IOneRewardTierView oneRewardView, int wedgeNumber);

        void ShowFtuePointer();

        void HideFtuePointer();

        /// <summary>
        /// Of all the awaitable methods here, only this one takes a CancellationToken, so only the
        /// fly animation can be cut short by the caller.
        /// </summary>
        Task FlyRewardAnimationAsync(IContentView reward, AbstractNode target, ContainerNode flyCanvas, System.Threading.CancellationToken token);

        void SetPurchaseButton(IContentView purchaseButtonView);

        Task ApplyPrsRewardsAndSetupSpinButtonAsync();

        Task WaitForWheelOpeningAsync();

        void ShowWheel();

        void WheelAppearSound();
    }
}
