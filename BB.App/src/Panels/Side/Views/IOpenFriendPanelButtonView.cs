namespace BB.App.Panels.Side.Views
{
    /// <summary>
    /// The side panel's friends button.
    /// </summary>
    public interface IOpenFriendPanelButtonView : IOpenFriendPanelButtonViewBase
    {
    }
}
