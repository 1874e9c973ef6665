/*
 * Flags in which InProgress and Incomplete are both zero; HasFlag with a zero value is true for
 * any value, so compare these two by equality.
 */
using System;

namespace BB.Features.Albums.Common.Communication
{
    [Flags]
    public enum CompletionState
    {
        InProgress = 0,
        JustCompleted = 1,
        Completed = 2,
        Incomplete = InProgress
    }
}
