using System.Collections.Generic;
using Monosyne;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Tabs.Basis.Views.Animations
{
    /// <summary>
    /// Provide an abstraction for implement and control synchronization of animations.
    /// </summary>
    internal interface ITabAnimationSynchronizationPlayer
    {
        /// <summary>
        /// The keys are animation groups; the lists in each group are played together.
        /// </summary>
        void AddAnimations(IReadOnlyDictionary<string, List<RepeatInterval>> animationsGroupedByType);
        /// <summary>
        /// Drives the added animations from the given frame pulse until Stop is called.
        /// </summary>
        void Start(IFramePulse framePulse);
        void Stop();
    }
}
