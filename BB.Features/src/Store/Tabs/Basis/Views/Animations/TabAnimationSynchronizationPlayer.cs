/*
 * Collects repeating animations grouped by a case-insensitive type key and plays each group in
 * sync through a SynchronizeCommonAnimationsItem. AddAnimations only accumulates, and Start builds
 * a fresh player from everything gathered so far, stopping any player that is already running.
 * Stop halts playback but keeps the collected animations, so a later Start plays them again.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Tabs.Basis.Views.Animations
{
    internal class TabAnimationSynchronizationPlayer : ITabAnimationSynchronizationPlayer
    {
        /// <summary>
        /// Keys are compared ignoring case, so "Coupon" and "coupon" fall into the same group.
        /// </summary>
        private readonly Dictionary<string, List<RepeatInterval>> _animationsGroupedByType =
            new(StringComparer.InvariantCultureIgnoreCase);

        private ISynchronizeItem? _animationPlayer;

        public void AddAnimations(IReadOnlyDictionary<string, List<RepeatInterval>> animationsGroupedByType)
        {
            foreach (var pair in animationsGroupedByType)
            {
                if (_animationsGroupedByType.TryGetValue(pair.Key, out var existedAnimations))
                {
                    // An existing group is extended in place. A new group gets a copy of the
                    // incoming list, so later changes to the caller's list don't reach it.
                    existedAnimations.AddRange(pair.Value);
                }
                else
                {
                    _animationsGroupedByType.Add(pair.Key, pair.Value.ToList());
                }
            }
        }

        /// <summary>
        /// Each type group gets its own holder, so groups loop in step internally but independently
        /// of one another, each with its own loop length.
        /// </summary>
        public void Start(IFramePulse framePulse)
        {
            // The previous player is stopped first, which keeps two players from pulsing the same
            // actions.
            _animationPlayer?.StopAnimation();
            var actions = new List<RepeatIntervalSynchronizeActionsHolder>();
            foreach (var pair in _animationsGroupedByType)
            {
                actions.Add(new RepeatIntervalSynchronizeActionsHolder(pair.Value));
            }

            _animationPlayer = new SynchronizeCommonAnimationsItem(framePulse, actions);
            _animationPlayer.StartAnimation();
        }

        public void Stop()
        {
            _animationPlayer?.StopAnimation();
        }
    }
}
