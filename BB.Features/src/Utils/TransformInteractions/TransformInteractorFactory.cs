/*
 * Creates a TransformInteractorBuilder for a target and container node, passing along the stored
 * input manager factory so the builder can create input managers.
 */
namespace BB.Features.Utils.TransformInteractions;

using System;
using BB.Features.Utils.TransformInteractions.Common;
using Monosyne.Scene.V3;

internal class TransformInteractorFactory : ITransformInteractorFactory
{
    private readonly Func<IInteractionInputManager> _inputManagerFactory;

        
    public TransformInteractorFactory(Func<IInteractionInputManager> inputManagerFactory)
    {
        _inputManagerFactory = inputManagerFactory;
    }
    
    public ITransformInteractorBuilder CreateBuilder(AbstractNode targetNode, ContainerNode containerNode)
    {
        return new TransformInteractorBuilder(_inputManagerFactory, targetNode, containerNode);
    }
}
