/*
 * Base for one transform interaction. It keeps two flags: IsAvailable, which the owner sets and
 * which becomes OnActivate or OnDeactivate calls, and IsUsing, which subclasses change through
 * StartUsing and StopUsing. A change of IsUsing raises UsingChanged with the component's Type.
 */
namespace BB.Features.Utils.TransformInteractions.Components;

using System;

internal abstract class InteractionComponentBase : IDisposable
{
    /// <summary>
    /// Starts with an empty delegate so UsingChanged can be raised without a null check, even with
    /// no subscribers.
    /// </summary>
    public event Action<TransformInteractionType, bool> UsingChanged = delegate { };

    private bool _isAvailable;

    protected InteractionComponentBase(TransformInteractionType currentType)
    {
        Type = currentType;
    }

    protected bool IsUsing { get; private set; }

    public TransformInteractionType Type { get; }

    public bool IsAvailable
    {
        get => _isAvailable;
        set
        {
            // Setting the same value again does nothing, so hooks run only on real transitions.
            if (_isAvailable != value)
            {
                _isAvailable = value;

                if (_isAvailable)
                {
                    OnActivate();
                }
                else
                {
                    OnDeactivate();
                }
            }
        }
    }

    public virtual void Dispose()
    {
    }
    
    protected void StartUsing()
    {
        UpdateUsing(isUsing: true);
    }

    protected void StopUsing()
    {
        UpdateUsing(isUsing: false);
    }
    
    protected abstract void OnActivate();
    
    protected abstract void OnDeactivate();
    
    private void UpdateUsing(bool isUsing)
    {
        if (IsUsing != isUsing)
        {
            IsUsing = isUsing;
            UsingChanged(Type, IsUsing);
        }
    }
}
