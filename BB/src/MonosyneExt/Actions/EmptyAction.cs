/*
 * A single zero-length empty action, shared by all that use this field.
 */
using Monosyne.Actions.Interval;

namespace BB.MonosyneExt.Actions
{
    public static class EmptyAction
    {
        public static readonly EmptyIntervalAction Instance = new EmptyIntervalAction(0);
    }
}
