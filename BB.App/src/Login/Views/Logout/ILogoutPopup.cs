using BB.Assets;

namespace BB.App.Login.Views.Logout
{
    /// <summary>
    /// Logout confirmation popup; it closes with Logout or Resume.
    /// </summary>
    public interface ILogoutPopup : IContentViewWithResult<LogoutPopupResult>
    {
    }
}
