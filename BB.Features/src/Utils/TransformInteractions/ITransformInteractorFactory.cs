/*
 * Creates a transform interactor builder for a target node inside a container node.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Utils.TransformInteractions
{
    public interface ITransformInteractorFactory
    {
        ITransformInteractorBuilder CreateBuilder(AbstractNode targetNode, ContainerNode containerNode);
    }
}
