/*
 * Builds a flag view for a flag id, either directly or as a cancellable task that returns an
 * operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Passport.Elements.Flags
{
	public interface IFlagViewFactory
	{
		IFlagView Create(string flagId);

		Task<OperationResult<IFlagView>> CreateAsync(string flagId, CancellationToken cancellationToken);
	}
}
