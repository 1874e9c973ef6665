/*
 * Contract for a promo banner on a ladder level. It reports whether it is active and whether a
 * reward view is provided, gives holder and icon sizes, and is activated or deactivated by a flag.
 * Reward views are added and extracted back. Actions cover show, hide with optional fade, switch,
 * presentation, and small, big and summary wins.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3.AdvancedRipple;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal interface IHosLadderBannerComponent
    {
        bool IsActive { get; }
        bool IsRewardViewProvided { get; }

        Size RewardsHolderSize { get; }
        Size RewardIconSize { get; }

        void Activate(bool enabled);

        AbstractAction GetShowAction();
        AbstractAction GetHideAction(bool faded);
        AbstractAction GetSwitchAction();
        AbstractAction GetPresentationAction();
        AbstractAction GetSmallWinAction();
        AbstractAction GetBigWinAction();
        AbstractAction GetSummaryWinAction();

        void AddRewardView(IContentView rewardView);
        IContentView ExtractRewardView();
    }
}
