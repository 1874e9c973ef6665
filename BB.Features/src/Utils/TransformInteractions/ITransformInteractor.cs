/*
 * Declares a disposable interactor that moves and zooms a target, exposing its current scale, an
 * IsActive switch and setters for scale and position. It also reports the set of interaction kinds
 * in use through UsingInteractionsChanged.
 */
using System;

using Monosyne;

namespace BB.Features.Utils.TransformInteractions
{
    public interface ITransformInteractor : IDisposable
    {
        event Action<TransformInteractionType> UsingInteractionsChanged;

        Vector2D Scale { get; }

        bool IsActive { get; set; }

        TransformInteractionType UsingInteractions { get; }

        void SetScale(float scale);

        void SetPosition(Vector2D position);
    }

    /// <summary>
    /// Each kind takes its own bit so kinds combine, for example TouchMoving | WheelZooming is 1 |
    /// 16 = 17.
    /// </summary>
    [Flags]
    public enum TransformInteractionType
    {
        None = 0,

        TouchMoving = 1 << 0,
        ButtonsZooming = 1 << 1,
        ScrollBarZooming = 1 << 2,
        TouchZooming = 1 << 3,
        WheelZooming = 1 << 4,
    }
}
