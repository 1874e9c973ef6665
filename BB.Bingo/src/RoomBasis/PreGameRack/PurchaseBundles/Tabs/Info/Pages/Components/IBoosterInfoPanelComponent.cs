/*
 * Declares a booster info panel that holds a mode model and has setters for the chest view, the
 * lock stamp, a big win view with its reward amount, and screen rewards.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.Components {
    using BB.Assets;
    using BB.Bingo.RoomBasis.Bff.Common.Models;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views;

    internal interface IBoosterInfoPanelComponent {
        ModeModel Mode {
            get;
        }

        void SetMode(ModeModel mode);

        void SetChestView(IContentView view);

        void SetLockStampView(IStampView view);

        void SetBigWinView(IContentView view, int rewardAmount);

        void SetScreenRewards(ScreenRewardsModel model);
    }
}
