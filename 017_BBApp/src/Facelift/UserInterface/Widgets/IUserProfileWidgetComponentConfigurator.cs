using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Facelift.UserInterface.Widgets.Commands;
using BB.Features.User.Avatar.Providers;
using BB.Features.Views.AutoInit;

namespace BB.App.Facelift.UserInterface.Widgets
{
    /// <summary>
    /// Binds the profile widget to the user's level, progress and avatar.
    /// </summary>
    public interface IUserProfileWidgetComponentConfigurator
    {
        void Configure(IUserProfileWidgetComponent component);
    }
}
