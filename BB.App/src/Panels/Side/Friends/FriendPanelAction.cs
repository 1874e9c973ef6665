/*
 * Names the action a friends panel choice leads to; None means no action.
 */
namespace BB.App.Panels.Side.Friends
{
    public enum FriendPanelAction
    {
        None,
        Join,
        OpenFriendAlbum
    }
}
