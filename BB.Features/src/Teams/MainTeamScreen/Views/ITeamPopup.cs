/*
 * Defines the main team popup that a presenter drives. The view raises events for loading, cancel,
 * claim-all, timer stop and shared-goal info. It exposes placeholder nodes where other content is
 * mounted, and it offers setters and animations for the shared goal, claim button, logo, chat, map
 * and detonator. Its result is a TeamNavigationModel.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;

namespace BB.Features.Teams.MainTeamScreen.Views
{
    public interface ITeamPopup : IContentViewWithResult<TeamNavigationModel>
    {
        event Action Loaded;
        event Action CancelClicked;
        event Action ClaimAllClicked;
        event Action TimerStopped;
        event Action SharedGoalInfoClicked;

        Vector2D SharedGoalRulePosition { get; }
        ControlNode ChatPlaceholder { get; }
        ControlNode HeaderPlaceholder { get; }
        ScrollAreaNode MapScrollArea { get; }
        ContainerNode SharedGoalInfoTooltipPlaceholder { get; }

        void DisableChat(bool isChatActive);
        void ShowSharedGoal(TeamGameCycleInfo modelInfo);
        void SetSharedGoalNotReached();
        /// <summary>
        /// Returns a Task so a caller can await the reached-state animation; withAnimation is
        /// passed through as given.
        /// </summary>
        Task AnimateSharedGoalReachedAsync(TeamGameCycleInfo modelInfo, bool withAnimation);
        void AnimateShowClaimButton();
        void AnimateDisableClaimButton();
        void AnimateHideClaimButton();
        void SetTeamLogo(string logoPath);
        void HideClaimButton();
        void ShowClaimButton();
        void DisableTeamGameCycleMap();
        void SetSharedGoalReadyToClaim();

        void HideDetonator();
        void ShowDetonator();
    }
}
