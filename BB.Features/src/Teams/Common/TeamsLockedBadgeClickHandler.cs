/*
 * Handles a click on the locked teams badge by dispatching a locked-badge event and finishing at
 * once; the view context and token are not used.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Events;
using JetBrains.Annotations;

namespace BB.Features.Teams.Common
{
	[UsedImplicitly]
	public class TeamsLockedBadgeClickHandler : ITeamsLockedBadgeClickHandler
	{
		private readonly ITeamsEventDispatcher _teamsEventDispatcher;

		public TeamsLockedBadgeClickHandler(ITeamsEventDispatcher teamsEventDispatcher)
		{
			_teamsEventDispatcher = teamsEventDispatcher;
		}

		public Task HandleAsync(IViewContext viewContext, CancellationToken token)
		{
			_teamsEventDispatcher.DispatchLockedBadgeClicked();
			return Task.CompletedTask;
		}
	}
}
