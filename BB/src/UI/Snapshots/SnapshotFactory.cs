/*
 * Builds a Snapshot from the container, child node and settings; SnapshotManager receives
 * snapshots only through this interface.
 */
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.UI.Snapshots
{
    public sealed class SnapshotFactory : ISnapshotFactory
    {
        public ISnapshot Create (ContainerNode view, AbstractNode child, SnapshotSettings settings)
        {
            return new Snapshot(view, child, settings);
        }
    }
}
