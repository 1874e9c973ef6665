/*
 * Timing intervals and round and level counts for tournaments.
 */
using System;

namespace BB.Features.DailyTournaments
{
  public interface ITournamentSettings
  {
    TimeSpan UpdateInterval { get; }
    TimeSpan ClosingTimeBuffer { get; }
    int InitialRounds { get; }
    int FreeEliteRounds { get; }
    int CityLevelsCount { get; }
  }
}
