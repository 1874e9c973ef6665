/*
 * Declares seven parameterless methods returning string paths for the options, settings, about and
 * community popup assets.
 */
namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IOptionsAssetsPathResolver
    {
        string GetOptionsPath();
        string GetSettingsPopupPath();
        string GetSettingsContentPath();
        string ResolveAboutPopupPath();
        string ResolveCommunityPopupPath();
        string ResolveCommunityPopupItemPath();
        string ResolveCommunityPopupConfigPath();
    }
}
