/*
 * Entry point for platform input. Each call stamps the last-input time, notifies the registered
 * listeners directly, and turns the input into queued uiInputEvent objects, going through the
 * gesture tracker for pointers; it then calls uiEngine.Invalidate. The gesture tracker pushes into
 * the same queue, and PopEvent drains it. Paste goes straight to the focused control instead of
 * the queue.
 */
using SkiaSharp;
using System;

namespace lornerex.App.UI;

public class uiAppInput_ths {
    private readonly uiEvents_ths events;
    private readonly suiGestures_ths gestures;

    /// <summary>
    /// UTC time of the latest input call, written under the lock on every call.
    /// </summary>
    private DateTime lastUserInput = DateTime.UtcNow;

    /// <summary>
    /// Stays at (-1, -1) until the first touch call.
    /// </summary>
    private SKPoint mousePosition = new SKPoint(-1, -1);

    private readonly object lockObj = new();
    internal uiAppInputListeners_ths Listeners = new();

    public DateTime LastUserInput {
        get {
            lock (lockObj) {
                return lastUserInput;
            }
        }
        set {
            lock (lockObj) {
                lastUserInput = value;
            }
        }
    }

    public uiAppInput_ths() {
        this.events = new uiEvents_ths();
        this.gestures = new suiGestures_ths(events);
    }

    internal uiInputEvent? PopEvent() {
        return events.PopEvent();
    }

    public SKPoint MousePosition {
        get {
            lock (lockObj) {
                return mousePosition;
            }
        }
        private set {
            lock (lockObj) {
                mousePosition = value;
            }
        }
    }

    public bool IsTouched {
        get { return gestures.IsTouched; }
    }

    /// <summary>
    /// Listeners see the call before the gesture tracker queues anything. MousePosition follows
    /// every source and action, finger touches included.
    /// </summary>
    public void Touch(long touchID, uiTouchAction action, uiTouchSource source, SKPoint location, long msTime) {
        LastUserInput = DateTime.UtcNow;
        Listeners.Touch_ths(touchID, action, source, location, msTime);
        MousePosition = location;
        // Any other action only updates the timestamp and the position.
        if (action == uiTouchAction.Pressed) gestures.Down(touchID, source, location, msTime);
        if (action == uiTouchAction.Moved) gestures.Move(touchID, location, msTime);
        if (action == uiTouchAction.Released) gestures.Up(touchID, location, msTime);
        uiEngine.Invalidate();
    }

    public void Scroll(int delta) {
        LastUserInput = DateTime.UtcNow;
        Listeners.Scroll_ths(delta);
        events.PuschEvent(new uiInputEventScroll(delta));
        uiEngine.Invalidate();
    }

    public void KeyPress(uiKeyInfo keyInfo) {
        LastUserInput = DateTime.UtcNow;
        Listeners.KeyPress_ths(keyInfo);
        events.PuschEvent(new uiInputEventKeyPress(keyInfo));
        uiEngine.Invalidate();
    }

    /// <summary>
    /// A bare key code gets Key '\0', so ValidCharacter is false, and no modifiers are set.
    /// </summary>
    public void KeyPress(uiKeys key) {
        LastUserInput = DateTime.UtcNow;
        var ki = new uiKeyInfo('\0', key, false, false, false);
        KeyPress(ki);
    }

    /// <summary>
    /// Sends one key press per character with no key code. Null sends nothing but still counts as
    /// user input.
    /// </summary>
    public void KeyPress(string? characters) {
        LastUserInput = DateTime.UtcNow;
        if (characters != null) {
            foreach (char c in characters) {
                var ki = new uiKeyInfo(c, uiKeys.None, false, false, false);
                KeyPress(ki);
            }
        }
    }

    public void Paste(string? text) {
        LastUserInput = DateTime.UtcNow;
        // Null or empty text, or no focused control, leaves only the timestamp update and the
        // redraw.
        if (!string.IsNullOrEmpty(text) && uiEngine.FocusedControl != null) {
            uiEngine.FocusedControl.OnPaste(text);
        }
        uiEngine.Invalidate();
    }
}
