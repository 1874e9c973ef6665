/*
 * Swaps the teams widget for a map teams badge when the teams feature is active. All the work
 * happens once in OnInitialize. The start, stop and dispose hooks do nothing. The class does not
 * override HasFastInitialization, so the base class default applies.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.App.Teams;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.Common;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class TeamsWidgetController : ControllerBase
    {
        private readonly ITeamsWidgetComponent _component;
        private readonly IUserInterfaceLayoutManager _layoutManager;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamsSettings _teamsSettings;

        public TeamsWidgetController(ITeamsWidgetComponent component,
                                     IUserInterfaceLayoutManager layoutManager,
                                     ICreateControllerCommand createControllerCommand,
                                     ITeamsSettings teamsSettings)
        {
            _component = component;
            _layoutManager = layoutManager;
            _createControllerCommand = createControllerCommand;
            _teamsSettings = teamsSettings;
        }

        protected override void OnInitialize()
        {
            // When the feature is inactive, nothing is created and the widget's visibility is left
            // unchanged.
            if (_teamsSettings.IsFeatureActive)
            {
                // The badge controller is parented here and uses the popup view context. It is
                // placed in the layout manager's main view, not inside this widget.
                _createControllerCommand.CreateAndAddController<MapTeamsBadgeController>(this, _layoutManager.PopupViewContext, _layoutManager.ViewContext.View);
                // The plain widget is hidden so only the badge shows while the feature is active.
                _component.Visible = false;
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
