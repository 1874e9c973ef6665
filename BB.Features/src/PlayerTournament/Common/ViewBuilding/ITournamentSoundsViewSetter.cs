/*
 * Accepts a factory producing an ITournamentSoundsView, which plays and stops sounds by id.
 */
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentSoundsViewSetter
	{
		void SetSoundsViewFactory(Func<ITournamentSoundsView> viewFactory);
	}
}
