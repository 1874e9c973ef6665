/*
 * Lists the passport tabs; PassportPopup rejects None when a tab is selected.
 */
namespace BB.Features.Passport.Tabs
{
    public enum PassportTab
    {
        None,
        UserInfo,
        Achievements
    }
}
