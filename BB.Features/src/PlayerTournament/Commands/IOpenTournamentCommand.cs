/*
 * Opens a tournament by string id for a controller, with an optional city id, an open source and
 * an optional view context.
 */
using BB.Features.PlayerTournament.Analytics;
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Commands
{
	public interface IOpenTournamentCommand
	{
		Task ExecuteAsync(ControllerBase controller, string tournamentId, int? cityId, OpenPlayerTournamentSource source, IViewContext viewContext = null);
	}
}
