/*
 * Coordinates interaction components acting on one target node inside a container. Each component
 * is built from a factory, then subscribed and made available at construction. When one reports it
 * is in use, its type flag is OR'd into an observable mask and the other components are made
 * unavailable, so only one kind of interaction runs at a time. Turning IsActive off unsubscribes
 * and disables every component and clears the mask. Scale goes through the IScaleApplier; position
 * is written directly onto the target node.
 */
namespace BB.Features.Utils.TransformInteractions;

using System;
using System.Collections.Generic;
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Utils.TransformInteractions.Components;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

internal class TransformInteractor : ITransformInteractor
{
    /// <summary>
    /// Subscriptions go straight to the observable mask, so handlers receive the new combined
    /// flags, not just the component that changed.
    /// </summary>
    public event Action<TransformInteractionType> UsingInteractionsChanged
    {
        add => _usingInteractions.ValueChanged += value;
        remove => _usingInteractions.ValueChanged -= value;
    }
    
    public Vector2D Scale => _scaleApplier.AppliedScale;

    private readonly InteractionComponentBase[] _interactionComponents;
    private readonly IEnumerable<IDisposable> _dependencies;
    private readonly ObservableObject<TransformInteractionType> _usingInteractions;
    private readonly AbstractNode _targetNode;
    private readonly AbstractNode _containerNode;
    private readonly IScaleApplier _scaleApplier;
    
    private bool _isActive;
    public bool IsActive
    {
        get => _isActive;
        set
        {
            if (_isActive != value)
            {
                _isActive = value;
                
                foreach (var interactionComponent in _interactionComponents)
                {
                    if (_isActive)
                    {
                        interactionComponent.UsingChanged += OnComponentsUsingChanged;
                    }
                    else
                    {
                        interactionComponent.UsingChanged -= OnComponentsUsingChanged;
                    }
                    // Availability follows IsActive directly. Reactivating makes every component
                    // available, since the mask was cleared on deactivation.
                    interactionComponent.IsAvailable = _isActive;
                }

                if (!_isActive)
                {
                    _usingInteractions.Value = TransformInteractionType.None;
                }
            }
        }
    }

    public TransformInteractor(IReadOnlyCollection<Func<InteractionComponentBase>> interactionComponentFactories,
                               Func<IEnumerable<IDisposable>> dependenciesResolveFunc,
                               IScaleApplier scaleApplier,
                               AbstractNode targetNode, 
                               AbstractNode containerNode)
    {
        // Components are subscribed and made available as they are created, matching _isActive
        // starting as true.
        _interactionComponents = interactionComponentFactories.SelectArray(CreateComponent);
        _dependencies = dependenciesResolveFunc();
        
        _usingInteractions = new ObservableObject<TransformInteractionType>();
        _isActive = true;

        _scaleApplier = scaleApplier;
        _targetNode = targetNode;
        _containerNode = containerNode;
    }
    
    public TransformInteractionType UsingInteractions => _usingInteractions;
    
    public void SetScale(float scale)
    {
        _scaleApplier.ApplyScale(scale, scale, scale);
    }

    public void SetPosition(Vector2D worldPosition)
    {
        // The origin must be assigned first, because the next call reads it back from
        // TransformModel.
        _targetNode.TransformModel.Origin = _targetNode.CalculateWorldToLocal(worldPosition);
        _targetNode.SetCenteredOrigin(_containerNode.BoundingRect, _targetNode.TransformModel.Origin);
    }
    
    /// <summary>
    /// Components are unsubscribed before disposal so their teardown does not reach the mask.
    /// Dependencies from the resolve function are disposed last.
    /// </summary>
    public void Dispose()
    {
        foreach (var component in _interactionComponents)
        {
            component.UsingChanged -= OnComponentsUsingChanged;
            component.Dispose();
        }

        foreach (var dependency in _dependencies)
        {
            dependency.Dispose();
        }
    }

    private InteractionComponentBase CreateComponent(Func<InteractionComponentBase> interactionComponentFactory)
    {
        var interactionComponent = interactionComponentFactory();
        interactionComponent.UsingChanged += OnComponentsUsingChanged;
        interactionComponent.IsAvailable = true;
        
        return interactionComponent;
    }
    
    private void OnComponentsUsingChanged(TransformInteractionType type, bool isUsing)
    {
        if (isUsing)
        {
            // Flags combine: if A is set and B starts, the mask holds A|B; B stopping clears only
            // B's bit.
            _usingInteractions.Value |= type;
        }
        else
        {
            _usingInteractions.Value &= ~type;
        }

        foreach (var component in _interactionComponents)
        {
            // This compares against the type that just changed, not the mask. While anything is in
            // use, only the reporting component stays available; once the mask returns to None,
            // every component is available again.
            var isAvailable = UsingInteractions == TransformInteractionType.None || type == component.Type;
            component.IsAvailable = isAvailable;
        }
    }
}
