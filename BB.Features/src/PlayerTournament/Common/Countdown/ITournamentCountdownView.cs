/*
 * Countdown view that shows the time remaining or an ended state.
 */
using System;

namespace BB.Features.PlayerTournament.Common.Countdown
{
	public interface ITournamentCountdownView
	{
		void SetEndsIn(TimeSpan endsIn);

		void SetEnded();
	}
}
