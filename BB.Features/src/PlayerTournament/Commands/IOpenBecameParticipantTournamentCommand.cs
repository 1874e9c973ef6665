/*
 * Opens the became-participant popup for the given tournament options within a view context and
 * returns its result wrapped in an IOperationResult; the cancellation token defaults to none.
 */
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Views;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Commands
{
	public interface IOpenBecameParticipantTournamentCommand
	{
		Task<IOperationResult<BecameParticipantPopupResult>> ExecuteAsync(PlayerTournamentOptionsModel tournamentOptions, IViewContext viewContext, CancellationToken cancellationToken = default);
	}
}
