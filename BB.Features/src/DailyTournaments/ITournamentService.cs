/*
 * Keeps tournament data current and publishes it through a historical event source. It offers a
 * start call, async and sync single runs, a way to set the response directly and a getter for the
 * last successful tournament.
 */
using BB.Features.Communication.City;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Models;
using Core.Events;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments
{
  public interface ITournamentService
  {
    HistoricalEventSource<TournamentResponse> Updated { get; }

    Task StartAsync();

    Task RunOnceAsync();

    void RunOnce();

    void SetResponse(TournamentDto[] tournaments);

    TournamentResponse GetLastSuccessfulTournament();
  }
}
