/*
 * Runs the team header's context-menu tooltip as a child controller that finishes with a Unit
 * result once the user picks an entry or the tooltip hides. The tooltip view is built in
 * OnInitialize, wired up and shown on Canvas in OnStart, unwired in OnStop and disposed in
 * OnDispose, so those steps depend on that order. Each of the three menu buttons follows the same
 * path: send its analytics call, start the hide animation, bubble a matching event up to parent
 * controllers, then complete this controller.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.MainTeamHeader.Views;
using BB.UI.Controls;
using Monosyne;

namespace BB.Features.Teams.MainTeamHeader
{
    public class TeamHeaderContextMenuTooltipController : ControllerWithResultBase
    {
        private readonly ITeamHeaderViewFactory _viewFactory;
        private readonly ITeamsAnalytics _teamsAnalytics;
        /// <summary>
        /// Stays null until OnInitialize runs, so OnStart, the click handlers and OnDispose all
        /// rely on initialization having happened first.
        /// </summary>
        private ITeamHeaderContextMenuTooltip _tooltip;

        public TeamHeaderContextMenuTooltipController(ITeamHeaderViewFactory viewFactory, ITeamsAnalytics teamsAnalytics)
        {
            _viewFactory = viewFactory;
            _teamsAnalytics = teamsAnalytics;
        }

        protected override void OnInitialize()
        {
            _tooltip = _viewFactory.GetHeaderContextMenuTooltip();
        }

        protected override void OnStart()
        {
            _tooltip.TeamInfoClicked += OnTeamInfoButtonClicked;
            _tooltip.FindTeamClicked += OnFindTeamButtonClicked;
            _tooltip.HelpTeamClicked += OnHelpTeamClicked;
            _tooltip.Hiding += OnTooltipHiding;
            // Handlers are attached before Show so a click or hide that happens right after
            // showing is not missed.
            _tooltip.Show(Canvas);
        }

        protected override void OnStop()
        {
            _tooltip.TeamInfoClicked -= OnTeamInfoButtonClicked;
            _tooltip.FindTeamClicked -= OnFindTeamButtonClicked;
            _tooltip.HelpTeamClicked -= OnHelpTeamClicked;
            _tooltip.Hiding -= OnTooltipHiding;
        }

        private void OnTeamInfoButtonClicked()
        {
            _teamsAnalytics.SendMainTeamScreenContextMenuTeamInfoButtonClicked();
            _tooltip.AnimateHide();
            DispatchBubblingEvent(new TeamInfoButtonClickedEvent());
            Complete(Unit.Nothing);
        }
        
        private void OnFindTeamButtonClicked()
        {
            _teamsAnalytics.SendMainTeamScreenContextMenuBrowseTeamsButtonClicked();
            _tooltip.AnimateHide();
            DispatchBubblingEvent(new FindTeamButtonClickedEvent());
            Complete(Unit.Nothing);
        }
        
        private void OnHelpTeamClicked()
        {
            _teamsAnalytics.SendMainTeamScreenContextMenuHelpButtonClicked();
            _tooltip.AnimateHide();
            DispatchBubblingEvent(new TeamHelpButtonClickedEvent());
            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Handles dismissal without a button press, so the parent awaiting this controller through
        /// CreateAndAddControllerAsync still gets a result.
        /// </summary>
        private void OnTooltipHiding()
        {
            Complete(Unit.Nothing);
        }

        protected override void OnDispose()
        {
            _tooltip.Dispose();
        }
    }
}
