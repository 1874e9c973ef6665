using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Facelift.UserInterface.Widgets.Commands;
using BB.Features.Facelift.UserInterface.Widgets.Context;
using BB.Features.Profile.BalanceProviders;
using BB.Features.Views.AutoInit;
using Core.Utils;

namespace BB.App.Facelift.UserInterface.Widgets
{
    /// <summary>
    /// Binds the coins balance widget to its data and commands.
    /// </summary>
    public interface ICoinsBalanceWidgetConfigurator
    {
        void Configure(ICoinsBalanceWidgetComponent component);
    }
}
