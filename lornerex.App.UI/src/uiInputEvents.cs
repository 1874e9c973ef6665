/*
 * Defines the input event types produced by the gesture tracker and the input facade, plus the
 * locked FIFO queue that holds them until PopEvent removes them. A new move, scroll or zoom event
 * is merged into the last queued event of the same kind. A burst of input between two pops
 * therefore collapses into one event, while other kinds keep their order.
 */
using SkiaSharp;
using System.Collections.Generic;

namespace lornerex.App.UI;

/// <summary>
/// Empty base; consumers tell events apart by their runtime type.
/// </summary>
internal class uiInputEvent {
}

internal class uiInputEventTouch : uiInputEvent {
    public uiTouchSource Source;
    public SKPoint Position;

    public uiInputEventTouch(uiTouchSource source, SKPoint position) {
        Source = source;
        Position = position;
    }
}

internal class uiInputEventClick : uiInputEvent {
    public uiTouchSource Source;
    public SKPoint Position;

    public uiInputEventClick(uiTouchSource source, SKPoint position) {
        Source = source;
        Position = position;
    }
}

internal class uiInputEventMove : uiInputEvent {
    public uiTouchSource Source;
    public SKPoint StartPosition;
    public SKPoint EndPosition;

    public uiInputEventMove(uiTouchSource source, SKPoint startPosition, SKPoint endPosition) {
        Source = source;
        StartPosition = startPosition;
        EndPosition = endPosition;
    }
}

/// <summary>
/// Start is the sampled position from about 100 ms before release, End is the release point, and
/// MsDelta is the time between them.
/// </summary>
internal class uiInputEventMoveRelease : uiInputEvent {
    public uiTouchSource Source;
    public SKPoint StartPosition;
    public SKPoint EndPosition;
    public long MsDelta;

    public uiInputEventMoveRelease(uiTouchSource source, SKPoint startPosition, SKPoint endPosition, long msDelta) {
        Source = source;
        StartPosition = startPosition;
        EndPosition = endPosition;
        MsDelta = msDelta;
    }
}

internal class uiInputEventZoom : uiInputEvent {
    /// <summary>
    /// Multiplicative factor relative to the previous zoom step: 1 means no change, and above 1
    /// means the fingers moved apart.
    /// </summary>
    public float ZoomKoef = 1f;
    public uiInputEventZoom(float zoomKoef) { ZoomKoef = zoomKoef; }
}

internal class uiInputEventTriple : uiInputEvent {
}

internal class uiInputEventScroll : uiInputEvent {
    public int Delta { get; set; }

    public uiInputEventScroll(int delta) {
        Delta = delta;
    }
}

internal class uiInputEventKeyPress : uiInputEvent {
    public uiKeyInfo KeyInfo { get; }

    public uiInputEventKeyPress(uiKeyInfo keyInfo) {
        KeyInfo = keyInfo;
    }
}

internal class uiEvents_ths {

    private readonly object lockObject = new();
    private readonly List<uiInputEvent> events = new List<uiInputEvent>();

    /// <summary>
    /// Only the last queued event can absorb a new one, so a touch or click pushed in between keeps
    /// the moves on either side of it separate.
    /// </summary>
    public void PuschEvent(uiInputEvent evt) {
        lock (lockObject) {
            // Merge consecutive move events (cursor-move and finger-drag)
            if (events.Count > 0 && evt is uiInputEventMove move) {
                if (events[events.Count - 1] is uiInputEventMove lastMove) {
                    // The merged move keeps the earlier event's Source and StartPosition.
                    lastMove.EndPosition = move.EndPosition;
                    return;
                }
            }
            
            // Merge consecutive scroll events
            if (events.Count > 0 && evt is uiInputEventScroll scroll) {
                if (events[events.Count - 1] is uiInputEventScroll lastScroll) {
                    // Deltas add; for example, 3 then -1 become 2.
                    lastScroll.Delta += scroll.Delta;
                    return;
                }
            }
            
            // Merge consecutive zoom events
            if (events.Count > 0 && evt is uiInputEventZoom zoom) {
                if (events[events.Count - 1] is uiInputEventZoom lastZoom) {
                    // Factors multiply; for example, 1.1 then 1.2 become 1.32.
                    lastZoom.ZoomKoef *= zoom.ZoomKoef;
                    return;
                }
            }
            
            events.Add(evt);
        }
    }

    /// <summary>
    /// Removes from the front, oldest first, and returns null when the queue is empty.
    /// </summary>
    public uiInputEvent? PopEvent() {
        lock (lockObject) {
            if (events.Count > 0) {
                var evt = events[0];
                events.RemoveAt(0);
                return evt;
            }
            return null;
        }
    }
}
