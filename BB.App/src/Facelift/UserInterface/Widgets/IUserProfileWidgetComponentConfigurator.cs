/*
 * Declares a single void Configure receiving a user profile widget component.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;

namespace BB.App.Facelift.UserInterface.Widgets
{
    public interface IUserProfileWidgetComponentConfigurator
    {
        void Configure(IUserProfileWidgetComponent component);
    }
}
