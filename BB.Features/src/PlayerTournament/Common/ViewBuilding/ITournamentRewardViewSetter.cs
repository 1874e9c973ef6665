/*
 * Accepts a factory that builds a reward view of a given size.
 */
using BB.Assets;
using Monosyne;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentRewardViewSetter
	{
		void SetTournamentRewardViewFactory(Func<Size, IContentView> viewFactory);
	}
}
