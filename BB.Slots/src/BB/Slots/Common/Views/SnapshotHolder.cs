/*
 * Holds a callback that ReleaseSnapshot invokes, and each call invokes it again.
 */
using System;

namespace BB.Slots.Common.Views
{
    public class SnapshotHolder
    {
        private readonly Action _releaseAction;

        public SnapshotHolder(Action releaseAction)
        {
            _releaseAction = releaseAction;
        }

        public void ReleaseSnapshot()
        {
            _releaseAction();
        }
    }
}
