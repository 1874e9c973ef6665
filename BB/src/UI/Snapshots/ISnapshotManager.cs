/*
 * Shows, hides and gets snapshots, each call naming a root container and a view node, behind a
 * settable enabled switch.
 */
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.UI.Snapshots
{
    public interface ISnapshotManager
    {
        bool IsEnabled { get; set; }
        void Show(ContainerNode root, AbstractNode view, SnapshotSettings settings);
        void Hide(ContainerNode root, AbstractNode view);
        ISnapshot Get(ContainerNode root, AbstractNode view);
    }
}
