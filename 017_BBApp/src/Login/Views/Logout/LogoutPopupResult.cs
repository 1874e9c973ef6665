namespace BB.App.Login.Views.Logout
{
    /// <summary>
    /// The result of the logout confirmation popup.
    /// </summary>
    public enum LogoutPopupResult
    {
        Logout,
        Resume,
        // The standalone tutorial's menu panel reads the confirmation as Yes.
        Yes = Logout
    }
}
