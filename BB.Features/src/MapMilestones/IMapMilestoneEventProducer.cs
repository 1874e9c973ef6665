/*
 * Six events for milestone changes; progress carries a long amount, unlocks and objective
 * completions carry two ints, and the others carry one id or an objective type.
 */
using BB.Features.MapMilestones.Models;
using System;

namespace BB.Features.MapMilestones
{
    public interface IMapMilestoneEventProducer
    {
        event Action<int, int> ObjectiveCompleted;
        event Action<int, long> ProgressAdded;
        event Action<int, MapMilestoneObjectiveType> ObjectiveChanged;
        event Action<int, int> MilestoneUnlocked;
        event Action<int> MilestoneCompleted;
        event Action<int> MilestoneUpdated;
    }
}
