/*
 * Asynchronous calls that fetch a PlayerTournamentDto and process rewards, both keyed by an int
 * tournament id.
 */
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Communication
{
	public interface ITournamentApi
	{
		Task<PlayerTournamentDto> GetTournamentDataAsync(int tournamentId);

		Task<TournamentProcessRewardsResponse> ProcessRewardsAsync(int tournamentId);
	}
}
