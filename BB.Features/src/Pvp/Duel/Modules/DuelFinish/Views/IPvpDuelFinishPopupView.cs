/*
 * Duel finish popup contract. The popup can be shown, hidden and shared, and yields a Unit result.
 * It exposes both player profiles and a rewards component, sets a win or a loss from a bool, and
 * can hide the rewards, enable its close button or switch to tutorial mode.
 */
namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Views
{
    using BB.Assets;
    using BB.Features.Pvp.Core.Views;
    using BB.Features.Utils.Showing.Views;
    using BB.Features.Views.Components;

    using Monosyne;

    internal interface IPvpDuelFinishPopupView : IShowablePopup, IHidablePopup, IShareablePopupView, IContentViewWithResult<Unit>
    {
        IPvpUserProfileComponent UserProfile { get; }

        IPvpUserProfileComponent OpponentProfile { get; }

        IRewardsComponent RewardsComponent { get; }

        void EnableCloseButton();

        void SetDuelResult(bool isUserWin);

        void HideRewards();

        void SetTutorialMode();
    }
}
