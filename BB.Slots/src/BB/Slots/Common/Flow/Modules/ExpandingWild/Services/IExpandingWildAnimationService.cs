/*
 * Plays the expanding wild animation on an apparatus from its data and takes a cancellation token.
 */
using BB.Slots.Common.Flow.Modules.ExpandingWild.Data;
using BB.Slots.Common.Reels;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Services
{
	internal interface IExpandingWildAnimationService
	{
		Task ExpandAsync(IApparatus apparatus, ExpandingWildData data, CancellationToken token);
	}
}
