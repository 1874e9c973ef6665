namespace BB.App.Login.Views.Logout
{
    /// <summary>
    /// The result of the logout confirmation popup.
    /// </summary>
    public enum LogoutPopupResult
    {
        Logout,
        Resume
    }
}
