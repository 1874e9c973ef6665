/*
 * Answers the team link with a result that interrupts the parent popup and, when run, opens the
 * team popup for the given controller through the injected command.
 */
using BB.Controllers;
using BB.Features.Teams.MainTeamScreen;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public class TeamNavigationHandler : ITeamNavigationHandler
	{
		private readonly IOpenTeamPopupCommand _openTeam;

		public TeamNavigationHandler(IOpenTeamPopupCommand openTeam)
		{
			_openTeam = openTeam;
		}

		public LinkActionHandlingResult Navigate(ControllerBase controller)
		{
			return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () => _openTeam.ExecuteAsync(controller));
		}
	}
}
