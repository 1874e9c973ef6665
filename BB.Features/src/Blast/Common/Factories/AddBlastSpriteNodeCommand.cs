/*
 * Loads a Blast image from its resolved URL as a sprite sized to a container node and attaches it
 * as that container's child. IBlastResourcesUrlResolver supplies the URL, and WebImageLoader loads
 * it with the Blast image cache expiration. The outcome is wrapped in an IOperationResult instead
 * of being thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets.Download;
using BB.Features.Blast.Common.Utils;
using BB.Features.Models;
using Core;
using Monosyne.Scene.V3;
using Telrania.BB.Ioc.Attributes;

namespace BB.Features.Blast.Common.Factories {
	[Service]
	internal class AddBlastSpriteNodeCommand : IAddBlastSpriteNodeCommand {
	    private readonly IBlastResourcesUrlResolver _blastResourcesUrlResolver;
	    private readonly WebImageLoader _webImageLoader;

	    public AddBlastSpriteNodeCommand(
	        IBlastResourcesUrlResolver blastResourcesUrlResolver,
	        WebImageLoader webImageLoader) {
	        _blastResourcesUrlResolver = blastResourcesUrlResolver;
	        _webImageLoader = webImageLoader;
	    }

	    /// <summary>
	    /// Overload for resources without an id. It passes null, so the resolver looks the type up
	    /// in its plain file-name table.
	    /// </summary>
	    public Task<IOperationResult<AbstractNode>> ExecuteAsync(ContainerNode containerNode, BlastResourceType resourceType, ResourceInfoModel resourceInfo, CancellationToken cancellationToken) {
	        return ExecuteAsync(containerNode, resourceType, resourceInfo, null, cancellationToken);
	    }

	    /// <summary>
	    /// Returns an empty result when the loader yields no node. Any exception raised while
	    /// resolving the URL or loading the image becomes a failed result carrying that exception,
	    /// and the container is then left unchanged.
	    /// </summary>
	    public async Task<IOperationResult<AbstractNode>> ExecuteAsync(ContainerNode containerNode, BlastResourceType resourceType, ResourceInfoModel resourceInfo, string resourceId, CancellationToken cancellationToken) {
	        try {
	            var imageUrl = _blastResourcesUrlResolver.Resolve(resourceType, resourceInfo, resourceId);
	            var boardImageSpriteNode = await _webImageLoader.LoadAsSpriteNodeAsync(
	                imageUrl, containerNode.BoundingRect.Size(),
	                cancellationToken,
	                cacheExpiration: BlastConstants.ImagesCacheExpiration);
	            if (boardImageSpriteNode is null) {
	                return new OperationResult<AbstractNode>();
	            }

	            PrepareNodesAndAddChild(containerNode, boardImageSpriteNode);

	            return new OperationResult<AbstractNode>(boardImageSpriteNode);
	        } catch (Exception exception) {
	            return new OperationResult<AbstractNode>(exception);
	        }
	    }

	    /// <summary>
	    /// Sizes the child to the parent's full rectangle and moves the parent's transform origin
	    /// to the parent's centre. For example, a 200x100 parent gets origin (100, 50).
	    /// </summary>
	    private static void PrepareNodesAndAddChild(ContainerNode parentNode, AbstractNode childNode) {
	        childNode.BoundingRect = new global::Monosyne.Rectangle(parentNode.BoundingRect.Size());
	        parentNode.TransformModel.Origin = new global::Monosyne.Vector2D(parentNode.BoundingRect.Width / 2, parentNode.BoundingRect.Height / 2);
	        parentNode.AddChild(childNode);
	    }
	}
}
