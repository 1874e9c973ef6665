/*
 * Carries the clicked tree node, its data and the touch source.
 */
namespace lornerex.App.UI;

public class TreeNodeClickEventArgs : EventArgs
{
    public uiTreeNode Node { get; internal set; }
    public object Data => Node?.Data;

    public uiTouchSource Source { get; internal set; }
}
