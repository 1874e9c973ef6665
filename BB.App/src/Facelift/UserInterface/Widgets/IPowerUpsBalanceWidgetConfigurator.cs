/*
 * Declares a single void Configure receiving a power-ups balance widget component.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using Core.Utils;

namespace BB.App.Facelift.UserInterface.Widgets
{
    public interface IPowerUpsBalanceWidgetConfigurator
    {
        void Configure(IPowerUpsBalanceWidgetComponent component);
    }
}
