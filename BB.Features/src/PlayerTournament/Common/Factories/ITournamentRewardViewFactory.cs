/*
 * Builds a reward view for a theme and inflow type, with an optional size and a centering flag
 * that is off by default.
 */
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Views;
using Monosyne;

namespace BB.Features.PlayerTournament.Common.Factories
{
	public interface ITournamentRewardViewFactory
	{
		ITournamentRewardView Create(int themeId, TournamentInflowType inflow, Size? size = null, bool shouldCenterize = false);
	}
}
