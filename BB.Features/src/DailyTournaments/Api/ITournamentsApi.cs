/*
 * Tournament server calls for round updates, payout redemption, extra entries and rankings, plus
 * the ranking filter enum.
 */
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments.Api
{
  public interface ITournamentsApi
  {
    Task<RoundUpdatesResponse> RoundUpdatesAsync();
    Task<RedeemPayoutResponse> RedeemPayoutAsync(int tournamentId);
    Task<RequestExtraTournamentEntryResponse> RequestExtraTournamentEntryAsync();
    /// <summary>
    /// start and limit select a slice of a city's rankings, filtered globally or by friends.
    /// </summary>
    Task<RankingsResponse> RankingsAsync(int cityId, RankingFilter filter, int start, int limit);
  }

  public enum RankingFilter
  {
    Global,
    Friends
  }
}
