/*
 * Handles credit rewards and other rewards in separate awaitable steps, with a flag telling
 * whether credits are included.
 */
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Common
{
	public interface ITournamentRewardHandler
	{
		bool IsCreditsContains { get; }

		Task HandleCreditsAsync();

		Task HandleOthersAsync();
	}
}
