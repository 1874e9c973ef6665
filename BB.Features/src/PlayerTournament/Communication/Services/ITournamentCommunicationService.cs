/*
 * Declares tournament calls keyed by string ids. Fetching data as a PlayerTournamentModel and
 * processing rewards both take a view context and a token and return operation results. Confirming
 * a loss takes only a token.
 */
using BB.Controllers;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Communication.Services
{
	public interface ITournamentCommunicationService
	{
		Task<IOperationResult<PlayerTournamentModel>> GetTournamentDataAsync(string tournamentId, IViewContext viewContext, CancellationToken token);

		Task<OperationResult<TournamentProcessRewardsResponse>> ProcessRewardsAsync(string tournamentId, IViewContext viewContext, CancellationToken token);

		Task ConfirmLossAsync(string tournamentId, CancellationToken token);
	}
}
