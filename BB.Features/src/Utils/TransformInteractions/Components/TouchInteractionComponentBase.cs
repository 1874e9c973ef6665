/*
 * Adds touch counting to InteractionComponentBase. Each input manager event updates a list of
 * active touch ids. The event reaches the subclass only while the component is available and the
 * count lies within MinAllowedTouches..MaxAllowedTouches. Changes of that allowed state, observed
 * only while available, become OnTouchActivate or OnTouchDeactivate calls. Dispose unsubscribes
 * from the input manager.
 */
namespace BB.Features.Utils.TransformInteractions.Components;

using System.Collections.Generic;
using BB.Features.Utils.TransformInteractions.Common;
using BB.Utils;
using Monosyne;
using Monosyne.Events;

internal abstract class TouchInteractionComponentBase : InteractionComponentBase
{
    private readonly IInteractionInputManager _interactionInputManager;
    private readonly RefreshableObservableObject<bool> _isTouchAllowedObservable;
    private readonly List<long> _touchedIds;

    protected TouchInteractionComponentBase(IInteractionInputManager interactionInputManager, TransformInteractionType currentType)
        : base(currentType)
    {
        _interactionInputManager = interactionInputManager;
        _touchedIds = new List<long>();
        // Recomputed only on Refresh. For example, with Min 2 and Max 2, touch is allowed only
        // while exactly two touches are down.
        _isTouchAllowedObservable = new RefreshableObservableObject<bool>(getValueFunc: () => 
            _touchedIds.Count >= MinAllowedTouches && _touchedIds.Count <= MaxAllowedTouches);
        
        _interactionInputManager.PropagatingEvent += OnInteractionInputManagerPropagatingEventInternal;
    }

    public override void Dispose()
    {
        _interactionInputManager.PropagatingEvent -= OnInteractionInputManagerPropagatingEventInternal;
        base.Dispose();
    }

    protected abstract int MinAllowedTouches { get; }
    
    protected abstract int MaxAllowedTouches { get; }

    protected sealed override void OnActivate()
    {
        _isTouchAllowedObservable.ValueChanged += OnTouchAllowedChanged;
        _isTouchAllowedObservable.Refresh();
    }

    protected sealed override void OnDeactivate()
    {
        // Set to false before unsubscribing, so the change can still reach OnTouchDeactivate.
        _isTouchAllowedObservable.Value = false;
        _isTouchAllowedObservable.ValueChanged -= OnTouchAllowedChanged;
    }

    protected abstract void OnTouchActivate();
    
    protected abstract void OnTouchDeactivate();

    protected abstract void OnInteractionInputManagerPropagatingEvent(Event e);

    private void OnTouchAllowedChanged(bool isActive)
    {
        if (isActive)
        {
            OnTouchActivate();
        }
        else
        {
            OnTouchDeactivate();
        }
    }

    private void OnInteractionInputManagerPropagatingEventInternal(Event e)
    {
        // Touch ids are tracked even while unavailable, so the count is correct when the component
        // becomes available again.
        switch (e)
        {
            case TouchEvent touchEvent:
                _touchedIds.Add(touchEvent.Touch.TouchId);
                break;
            case UpEvent upEvent:
                _touchedIds.Remove(upEvent.UpTouch.TouchId);
                break;
            case CancelTouchEvent cancelTouchEvent:
                _touchedIds.Remove(cancelTouchEvent.Touch.TouchId);
                break;
        }
        
        // Refreshing after the list update means the subclass sees an event only if the new count
        // is allowed. An up event that drops the count below the minimum is not forwarded.
        if (IsAvailable)
        {
            _isTouchAllowedObservable.Refresh();

            if (_isTouchAllowedObservable)
            {
                OnInteractionInputManagerPropagatingEvent(e);
            }
        }
    }
}
