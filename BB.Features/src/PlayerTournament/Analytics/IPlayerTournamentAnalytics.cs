/*
 * Reports the opening and closing of the tournament and of its paytable; opening the tournament
 * takes a source and an optional city id.
 */
namespace BB.Features.PlayerTournament.Analytics
{
	public interface IPlayerTournamentAnalytics
    {
		void ReportOpenPlayerTournament(OpenPlayerTournamentSource source, int? cityId);

		void ReportClosePlayerTournament();

		void ReportOpenPlayerTournamentPaytable();

		void ReportClosePlayerTournamentPaytable();
    }
}
