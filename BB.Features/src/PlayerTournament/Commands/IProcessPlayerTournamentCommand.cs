/*
 * Asynchronous tournament processing for a controller, with an optional view context.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Commands
{
	public interface IProcessPlayerTournamentCommand
	{
		Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null);
	}
}
