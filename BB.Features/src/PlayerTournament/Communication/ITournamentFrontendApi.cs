/*
 * Asynchronous calls keyed by a string run id that fetch the contest run board, collect rewards
 * and confirm a loss.
 */
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Communication
{
	public interface ITournamentFrontendApi
	{
		Task<GetContestRunBoardDto> GetContestRunBoardAsync(string runId);

		Task<TournamentProcessRewardsResponse> CollectRewardsAsync(string runId);

		Task ConfirmLossAsync(string runId);
	}
}
