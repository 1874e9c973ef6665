/*
 * Turns raw pointer down, move and up calls into higher-level input events and pushes them onto a
 * shared uiEvents_ths queue. Each active pointer is a Touch record in a list guarded by a lock.
 * Down adds or reuses the record and picks a gesture state from how many pointers are down. Move
 * emits hover, drag or pinch-zoom events according to that state, and Up emits click and release
 * events before dropping the record. One pointer means drag and click, two mean pinch zoom, and
 * three push a single triple event; any release makes the remaining pointers produce nothing
 * further.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using lornerex.App.UI;

namespace lornerex.App.UI;

internal class suiGestures_ths {
    private readonly uiEvents_ths events;

    /// <summary>
    /// Per-pointer record. startPosition is where the press began, and the pinch logic moves it on
    /// each zoom step. lastPosition is the end of the last drag event sent. position is the latest
    /// reported point.
    /// </summary>
    public class Touch {
        /// <summary>
        /// The state decides which events this pointer may produce; unk produces no drag, zoom,
        /// click or release events.
        /// </summary>
        public enum enState {
            unk,
            clickAndMove,
            zoomAndMove,
            triple
        }

        public long id;
        public uiTouchSource source;

        public DateTime touchTime;
        /// <summary>
        /// The caller's millisecond timestamp of the press, which Up compares against for the 200
        /// ms click window.
        /// </summary>
        public long msTime;

        public SKPoint startPosition;
        public SKPoint lastPosition;
        public SKPoint position;

        public enState state = enState.clickAndMove;

        /// <summary>
        /// Holds recent timestamped positions so Up can look back about 100 ms from the release.
        /// </summary>
        public lornerex.App.Calc.bbSampler<SKPoint> positionSampler = new(5, 20);
    }

    private readonly object lockObj = new();
    private readonly List<Touch> touches = [];

    /// <summary>
    /// Start point of the next hover move event; only updated when Move gets an ID that has no
    /// active touch.
    /// </summary>
    private SKPoint lastCursorPosition;

    public suiGestures_ths(uiEvents_ths events) {
        this.events = events;
    }

    /// <summary>
    /// Linear search by ID. It returns null when the pointer isn't pressed, which Move treats as a
    /// hover and Up treats as a release with nothing to report.
    /// </summary>
    private Touch? FindTouch(long ID) {
        lock (lockObj) {
            foreach (Touch touch in touches)
                if (touch.id == ID)
                    return touch;
            return null;
        }
    }

    public bool IsTouched {
        get {
            lock (lockObj) {
                return this.touches.Count > 0;
            }
        }
    }

    /// <summary>
    /// A repeated Down for an ID that is already present reuses its record and restarts its times
    /// and positions.
    /// </summary>
    public void Down(long ID, uiTouchSource source, SKPoint position, long msTime) {
        Touch? T = FindTouch(ID);
        if (T == null) {
            T = new Touch() {id = ID};
            lock (lockObj) {
                touches.Add(T);
            }
        }
        T.touchTime = DateTime.Now;
        T.source = source;
        T.msTime = msTime;
        T.startPosition = position;
        T.lastPosition = position;
        T.position = position;
        T.positionSampler.Add(msTime, position);

        //* PUSH UI EVENTS
        events.PuschEvent(new uiInputEventTouch(source, position));

        //* RECALC
        if (this.touches.Count == 1) {
            // A lone pointer can drag and click; only this touch's state is set.
            T.state = Touch.enState.clickAndMove;
        }
        // A second pointer switches both to pinch zoom, so the first finger stops producing drag
        // events.
        if (this.touches.Count == 2) {
            this.touches[0].state = Touch.enState.zoomAndMove;
            this.touches[1].state = Touch.enState.zoomAndMove;
        }
        // The triple event is pushed once, when the count becomes exactly three, and then every
        // pointer goes quiet.
        if (this.touches.Count == 3) {
            events.PuschEvent(new uiInputEventTriple());
            lock (lockObj) {
                foreach (Touch touch in touches)
                    touch.state = Touch.enState.unk;
            }
        }
        // Beyond three pointers they stay quiet, and no further triple event is sent.
        if (this.touches.Count > 3) {
            lock (lockObj) {
                foreach (Touch touch in touches)
                    touch.state = Touch.enState.unk;
            }
        }
    }

    public void Move(long ID, SKPoint position, long msTime) {
        Touch? T = FindTouch(ID);
        if (T == null) {
            // Mouse cursor moved without any buttons pressed (hover)
            events.PuschEvent(new uiInputEventMove(uiTouchSource.CursorMove, lastCursorPosition, position));
            // Stored so the next hover event starts where this one ended.
            lastCursorPosition = position;
            return;
        }

        T.position = position;
        T.positionSampler.Add(msTime, position);

        //* PUSH UI EVENTS
        if (T.state == Touch.enState.clickAndMove) {
            // Each drag event spans from the previous event's end to the new point, so consecutive
            // events chain with no gap.
            events.PuschEvent(new uiInputEventMove(T.source, T.lastPosition, T.position));
            T.lastPosition = T.position;
        }

        if (T.state == Touch.enState.zoomAndMove && this.touches.Count == 2) {
            Touch T1 = this.touches[0];
            Touch T2 = this.touches[1];

            // This is the ratio of the current finger distance to the distance at the previous
            // zoom step. For example, 100 units apart before and 120 now gives 1.2.
            float startLength = (T2.startPosition - T1.startPosition).Length;
            float lastLength = (T2.position - T1.position).Length;

            // Rebasing the start positions makes each event an incremental factor. The queue
            // multiplies consecutive factors, so 1.2 then 1.25 merge into 1.5.
            T1.startPosition = T1.position;
            T2.startPosition = T2.position;

            // Skips the step when either distance is near zero, which avoids dividing by zero or
            // sending a zero factor.
            if (lastLength > 0.001 && startLength > 0.001) {
                float zoomVal = lastLength / startLength;
                events.PuschEvent(new uiInputEventZoom(zoomVal));
            }
        }
    }

    public void Up(long ID, SKPoint position, long msTime) {
        Touch? T = FindTouch(ID);
        if (T != null) {
            T.position = position;
            T.positionSampler.Add(msTime, position);

            if (T.state == Touch.enState.clickAndMove) {
                // A click needs the press held under 200 ms and released within 20 units of the
                // press point. For example, pressed at 1000 ms and released at 1150 ms, 5 units
                // away, gives a click at the press point.
                if (msTime - T.msTime < 200) {
                    if ((T.position - T.startPosition).Length < 20) {
                        events.PuschEvent(new uiInputEventClick(T.source, T.startPosition));
                    }
                }
            }

            //* PUSH UI MOVE_RELEASE EVENT
            if (T.state == Touch.enState.clickAndMove) {
                // Takes the sample from about 100 ms before release. Its position and the elapsed
                // time describe the movement at the end of the drag.
                var X = T.positionSampler.GetHistorySample(msTime - 100);
                long msDelta = msTime - X.tickTime;
                events.PuschEvent(new uiInputEventMoveRelease(T.source, X.value, T.position, msDelta));
            }
        }

        // This runs even for an unknown ID. Every remaining pointer goes quiet, so lifting one
        // finger of a pinch doesn't turn the other finger into a drag.
        lock (lockObj) {
            foreach (Touch touch in touches)
                touch.state = Touch.enState.unk;

            if (T != null)
                touches.Remove(T);
        }
    }
}
