/*
 * Filters events by type: the callback runs only for events of type T, and only those events are
 * then accepted; other events are left untouched.
 */
using System;
using Monosyne.Events;

namespace BB.MonosyneExt.Utils
{
    public class DelegateUtils
    {
        public static void FilterEvent<T>(Event e, Action callback) where T : Event
        {
            if (!(e is T)) return;
            callback();
            e.Accept();
        }

        public static void FilterEvent<T>(Event e, Action<T> callback) where T : Event
        {
            if (!(e is T)) return;
            callback((T)e);
            e.Accept();
        }
    }
}
