/*
 * Async factory for the two dock tab tooltips, each wrapped in OperationResult; only the locked
 * tooltip takes a GradualUnlockFeature.
 */
using BB.Features.GradualUnlock.FeaturedDocks.Views;
using BB.Features.GradualUnlock.Model;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
	public interface IGradualUnlockFeaturedDocksTooltipsFactory
	{
		Task<OperationResult<ITabUnlockedTooltip>> CreateTabUnlockedTooltipAsync(CancellationToken token);

		Task<OperationResult<ITabLockedTooltip>> CreateTabLockedTooltipAsync(GradualUnlockFeature feature, CancellationToken token);
	}
}
