/*
 * A single async unlock attempt that takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.ItemLockers
{
	public interface IGradualUnlockItemLocker
	{
		Task TryUnlockAsync(CancellationToken token);
	}
}
