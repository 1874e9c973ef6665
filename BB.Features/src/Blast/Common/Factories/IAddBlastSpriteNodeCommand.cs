/*
 * Contract for loading a Blast resource image into a container node, returning the added node or a
 * failure as an operation result. The second overload adds a resource id for per-item images.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Factories {
	public interface IAddBlastSpriteNodeCommand {
		Task<IOperationResult<AbstractNode>> ExecuteAsync(
			ContainerNode containerNode,
			BlastResourceType resourceType,
			ResourceInfoModel resourceInfo,
			CancellationToken cancellationToken);

		Task<IOperationResult<AbstractNode>> ExecuteAsync(
			ContainerNode containerNode,
			BlastResourceType resourceType,
			ResourceInfoModel resourceInfo,
			string resourceId,
			CancellationToken cancellationToken);
	}
}
