/*
 * Keeps input listeners through weak references and forwards each touch, scroll and key call to
 * every listener still alive. Registering a listener does not keep it alive, and entries whose
 * target has been collected are pruned while forwarding.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;

namespace lornerex.App.UI;

internal class uiAppInputListeners_ths {

    private readonly object lockObj = new();
    private readonly List<WeakReference<uiAppInputListener_ths>> listeners = new();

    /// <summary>
    /// Ignores a listener that is already registered, compared by reference.
    /// </summary>
    public void Listen(uiAppInputListener_ths lis) {
        lock (lockObj) {
            foreach (var wr in listeners) {
                if (wr.TryGetTarget(out var existing) && existing == lis) {
                    return;
                }
            }
            listeners.Add(new WeakReference<uiAppInputListener_ths>(lis));
        }
    }

    public void ForEach(Action<uiAppInputListener_ths> action) {
        lock (lockObj) {
            int i = 0;
            // i only advances past a live entry. RemoveAt shifts the next entry into slot i, so
            // that entry is checked on the next pass. The action runs while the lock is held.
            while (i < listeners.Count) {
                if (listeners[i].TryGetTarget(out var lis)) {
                    action(lis);
                    i++;
                } else {
                    listeners.RemoveAt(i);
                }
            }
        }
    }

    public void Touch_ths(long touchID, uiTouchAction action, uiTouchSource source, SKPoint location, long msTime) {
        ForEach(lis => lis.Touch_ths(touchID, action, source, location, msTime));
    }

    public void Scroll_ths(int delta) {
        ForEach(lis => lis.Scroll_ths(delta));
    }

    public void KeyPress_ths(uiKeyInfo keyInfo) {
        ForEach(lis => lis.KeyPress_ths(keyInfo));
    }
}
