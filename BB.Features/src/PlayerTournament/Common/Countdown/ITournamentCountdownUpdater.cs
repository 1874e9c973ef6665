/*
 * Registers and unregisters countdown views that the updater processes.
 */
namespace BB.Features.PlayerTournament.Common.Countdown
{
	public interface ITournamentCountdownUpdater
	{
		void AddViewForProcessing(ITournamentCountdownView view);

		void RemoveViewFromProcessing(ITournamentCountdownView view);
	}
}
