namespace BB.App.Login.Views.Logout
{
    /// <summary>
    /// The result of the logout confirmation popup.
    /// </summary>
    public enum LogoutPopupResult
    {
        Logout,
        Resume,
        // The menu panel (Panels/Side/Menu) names Logout so.
        Accepted = Logout,
        // The standalone tutorial's menu panel reads the confirmation as Yes.
        Yes = Logout
    }
}
