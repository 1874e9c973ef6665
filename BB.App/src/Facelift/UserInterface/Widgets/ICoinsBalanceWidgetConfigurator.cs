/*
 * Declares a single void Configure that receives a coins balance widget component.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using Core.Utils;

namespace BB.App.Facelift.UserInterface.Widgets
{
    public interface ICoinsBalanceWidgetConfigurator
    {
        void Configure(ICoinsBalanceWidgetComponent component);
    }
}
