/*
 * Big-win rack contract: a reward holder that reports holder and icon sizes, takes a banner view,
 * and returns actions that show the big win with or without a banner and hide the banner.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Camera;
using Monosyne.Actions.Instant;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3.Fx2s;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal interface IBigWinRack : IHosRewardHolder
    {
        Size RewardsHolderSize { get; }
        Size RewardIconSize { get; }

        AbstractAction GetShowBigWinAction(bool isBannerActive);
        AbstractAction GetHideBannerAction();

        void SetBannerView(IContentView view);
    }
}
