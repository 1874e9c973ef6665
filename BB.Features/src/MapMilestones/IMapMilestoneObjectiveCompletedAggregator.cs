/*
 * Exposes completed objective ids and a flag for whether any exist, with Register returning an
 * IDisposable alongside a separate Unregister call.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.MapMilestones
{
    public interface IMapMilestoneObjectiveCompletedAggregator
    {
        IReadOnlyList<int> ObjectiveIds { get; }
        bool HasCompletedObjectives { get; }

        IDisposable Register();
        void Unregister();
    }
}
