/*
 * Builds an ISnapshot of a child node in a view from settings.
 */
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.UI.Snapshots
{
    public interface ISnapshotFactory
    {
        ISnapshot Create(ContainerNode view, AbstractNode child, SnapshotSettings settings);
    }
}
