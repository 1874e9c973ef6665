/*
 * Stores one deferred factory per configured interaction and passes the list to a
 * TransformInteractor, whose constructor runs the factories. The touch and wheel components share
 * one input manager, which is created the first time one of their factories runs. A builder set up
 * only with buttons or a scroll bar therefore never creates that manager. One scale applier, built
 * from the target and the container's bounding rectangle, goes to every zoom component and to the
 * interactor, so all zoom sources act on the same scale. The With methods return the builder for
 * chaining, and Build rejects an empty configuration.
 */
namespace BB.Features.Utils.TransformInteractions;

using System;
using System.Collections.Generic;
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Utils.TransformInteractions.Components;
using BB.Features.Utils.TransformInteractions.Components.Moving;
using BB.Features.Utils.TransformInteractions.Components.Zooming;
using BB.Features.Utils.TransformInteractions.Settings;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

internal partial class TransformInteractorBuilder : ITransformInteractorBuilder
{
    /// <summary>
    /// Collects component factories and builds a TransformInteractor from them. Each factory runs
    /// once, in order, inside Build.
    /// </summary>
    private readonly Func<IInteractionInputManager> _interactionInputManagerFactory;
    private readonly AbstractNode _targetNode;
    private readonly AbstractNode _containerNode;
    private readonly IScaleApplier _scaleApplier;
        
    private readonly List<Func<InteractionComponentBase>> _componentFactories;
    private readonly Lazy<IInteractionInputManager> _inputManagerLazy;
    private readonly Lazy<IFramePulse> _framePulseLazy;

    /// <summary>
    /// Touch-move values are applied to the input manager when it is created lazily. WithTouchMove
    /// therefore takes effect wherever it appears in the chain, provided it comes before Build.
    /// </summary>
    private int _moveStartTime;
    private float _moveThreshold;

    /// <summary>
    /// The target is scaled within the container's bounds; the input manager and the frame pulse
    /// are taken only when a component needs them.
    /// </summary>
    public TransformInteractorBuilder(Func<IInteractionInputManager> interactionInputManagerFactory, AbstractNode targetNode, AbstractNode containerNode)
    {
        _interactionInputManagerFactory = interactionInputManagerFactory;
        _targetNode = targetNode;
        _containerNode = containerNode;
        // This is the same applier instance that TransformInteractor.Scale later reads, so zoom
        // applied by any component shows up there.
        _scaleApplier = new ScaleApplier(targetNode, containerNode.BoundingRect);
        _componentFactories = new List<Func<InteractionComponentBase>>();
        _inputManagerLazy = new Lazy<IInteractionInputManager>(CreateInteractionInputManager);
        // Game.FramePulse is looked up only when a buttons-zoom factory runs, not when the builder
        // is constructed.
        _framePulseLazy = new Lazy<IFramePulse>(() => targetNode.Game.FramePulse);
    }
    
    public ITransformInteractorBuilder WithTouchZoom(float zoomCoefficient, float minScale = 1f, float maxScale = 4f)
    {
        // The lambda reads _inputManagerLazy.Value only when it runs, so the manager, with
        // whatever touch-move values are set at that moment, is created during Build rather than
        // here.
        _componentFactories.Add(() => new TouchZoomInteractionComponent(
            _inputManagerLazy.Value,
            _scaleApplier,
            _targetNode,
            new TouchZoomInteractionSettings(
                zoomCoefficient: zoomCoefficient, 
                minScale: minScale,
                maxScale: maxScale)));
        
        return this;
    }

    public ITransformInteractorBuilder WithWheelZoom(bool onlyIfMouseInViewPort, float zoomCoefficient,
                                                     float minScale = 1f, float maxScale = 4f)
    {
        // Unlike touch zoom, which receives the target node, wheel zoom receives the container
        // node alongside the shared input manager.
        _componentFactories.Add(() => new WheelZoomInteractionComponent(
            _inputManagerLazy.Value,
            _scaleApplier,
            _containerNode,
            new WheelZoomInteractionSettings(
                zoomCoefficient: zoomCoefficient,
                onlyIfMouseInViewPort: onlyIfMouseInViewPort,
                minScale: minScale,
                maxScale: maxScale)));
        
        return this;
    }

    public ITransformInteractorBuilder WithButtonsZoom(IButtonComponent zoomInButtonNode,
                                                       IButtonComponent zoomOutButtonNode,
                                                       float zoomClickCoefficient, float zoomHoldOnCoefficient,
                                                       float minScale = 1f, float maxScale = 4f)
    {
        // Missing buttons are rejected at configuration time, not when the component is built.
        if (zoomInButtonNode == null || zoomOutButtonNode == null)
        {
            throw new InvalidOperationException($"Zoom buttons not specified.");
        }
        
        _componentFactories.Add(() => new ButtonsZoomInteractionComponent(
            _scaleApplier,
            new ButtonsZoomInteractionSettings(
                zoomInButtonNode: zoomInButtonNode,
                zoomOutButtonNode: zoomOutButtonNode,
                zoomClickCoefficient: zoomClickCoefficient,
                zoomHoldOnCoefficient: zoomHoldOnCoefficient,
                minScale: minScale, 
                maxScale: maxScale),
            _framePulseLazy.Value));
        
        return this;
    }

    public ITransformInteractorBuilder WithScrollBarZoom(AbstractScrollBarNode scrollBarNode,
                                                         bool isInverted = false,
                                                         float minScale = 1f, float maxScale = 4f)
    {
        // A null scroll bar fails here, before any factory is stored, so the builder's list is
        // left unchanged.
        if (scrollBarNode == null)
        {
            throw new InvalidOperationException($"Scroll bar not specified.");
        }

        _componentFactories.Add(() => new ScrollBarZoomInteractionComponent(
            _scaleApplier,
            _targetNode,
            new ScrollBarZoomInteractionSettings(
                scrollBarNode: scrollBarNode, 
                isInverted: isInverted,
                minScale: minScale, 
                maxScale: maxScale)));
        
        return this;
    }
    
    public ITransformInteractorBuilder WithTouchMove(int startTime = 0, float threshold = 0.03f, 
                                                   bool isDependsOnScale = true)
    {
        // Each call adds another move component, while the single shared manager takes only the
        // last call's start time and threshold.
        _moveStartTime = startTime;
        _moveThreshold = threshold;
        _componentFactories.Add(() => new TouchMoveInteractionComponent(
            _inputManagerLazy.Value,
            _targetNode,
            _containerNode,
            new TouchMoveInteractionSettings(isDependsOnScale: isDependsOnScale)));
        
        return this;
    }
    
    public ITransformInteractor Build()
    {
        // An interactor with no components could never react to input, so Build refuses that case.
        if (_componentFactories.Count == 0)
        {
            throw new InvalidOperationException($"Interactions not configured.");
        }
        
        // The factory list is passed directly, and ResolveDependencies is passed as a delegate, so
        // the interactor invokes it only after running every factory.
        var interactor = new TransformInteractor(_componentFactories, 
            dependenciesResolveFunc: ResolveDependencies,
            scaleApplier: _scaleApplier,
            targetNode: _targetNode,
            containerNode: _containerNode);

        return interactor;
    }

    private IInteractionInputManager CreateInteractionInputManager()
    {
        var inputManager = _interactionInputManagerFactory();
        // Without a prior WithTouchMove call these fields are still at their defaults, so start
        // time and threshold are both 0; WithTouchMove() with its own defaults gives 0 and 0.03
        // instead.
        inputManager.DragDropStartTime = _moveStartTime;
        inputManager.DragDropThreshold = _moveThreshold;
        
        return inputManager;
    }

    /// <summary>
    /// Hands over the input manager for disposal only if some component created it. This is
    /// deferred until the interactor resolves it after building its components.
    /// </summary>
    private IEnumerable<IDisposable> ResolveDependencies()
    {
        // As an iterator, this body runs only when the returned sequence is enumerated, which
        // TransformInteractor does in Dispose. IsValueCreated is checked at that moment, and the
        // manager is yielded only if a factory already created it, so disposal never creates one.
        if (_inputManagerLazy.IsValueCreated)
        {
            yield return _inputManagerLazy.Value;
        }
    }
}
