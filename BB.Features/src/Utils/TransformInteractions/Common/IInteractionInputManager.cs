/*
 * Disposable input manager that forwards propagating Monosyne events and takes a drag-and-drop
 * start time and threshold through write-only setters.
 */
using System;

using Monosyne.Events;

namespace BB.Features.Utils.TransformInteractions.Common
{
    public interface IInteractionInputManager : IDisposable
    {
        event Action<Event> PropagatingEvent;

        int DragDropStartTime { set; }

        float DragDropThreshold { set; }
    }
}
