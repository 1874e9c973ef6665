/*
 * Attaches a set of action holders to a frame pulse: each frame forwards the frame time to every
 * holder. StopAnimation detaches from the pulse and empties the holder list, so the same item
 * won't animate again after it is stopped.
 */
#nullable enable
using System.Collections.Generic;
using BB.Utils;
using Monosyne;

namespace BB.Features.Store.Tabs.Basis.Views.Animations
{
    public class SynchronizeCommonAnimationsItem : ISynchronizeItem
    {
        private readonly IFramePulse _framePulse;
        private readonly IList<RepeatIntervalSynchronizeActionsHolder> _actionsHolders;

        public SynchronizeCommonAnimationsItem(
            IFramePulse framePulse,
            IList<RepeatIntervalSynchronizeActionsHolder> actionsHolders)
        {
            _framePulse = framePulse;
            _actionsHolders = actionsHolders;
        }

        public void StartAnimation()
        {
            _framePulse.FramePulsate += OnFramePulsate;
        }

        public void StopAnimation()
        {
            _framePulse.FramePulsate -= OnFramePulsate;
            // The list passed in by the caller is cleared as well, since this item keeps that list
            // rather than a copy.
            _actionsHolders.Clear();
        }

        private void OnFramePulsate(float time)
        {
            _actionsHolders.ForEach(st => st.FramePulsate(time));
        }
    }
}
