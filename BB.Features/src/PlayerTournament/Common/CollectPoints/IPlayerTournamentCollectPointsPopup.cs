/*
 * Collect-points popup with a Unit result and a reward view factory; it plays a completion
 * animation for a point count, optionally with a chest.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using Monosyne;

namespace BB.Features.PlayerTournament.Common.CollectPoints
{
	public interface IPlayerTournamentCollectPointsPopup : IContentViewWithResult<Unit>, ICancallable, ITournamentRewardViewSetter
	{
		void ShowCompleteAnimation(long points, bool showChestAnimation);
	}
}
