using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Facelift.UserInterface.Widgets.Commands;
using BB.Features.Facelift.UserInterface.Widgets.Context;
using BB.Features.Profile.BalanceProviders;
using BB.Features.Views.AutoInit;
using Core.Utils;

namespace BB.App.Facelift.UserInterface.Widgets
{
    /// <summary>
    /// Binds the power-ups balance widget to its data and commands.
    /// </summary>
    public interface IPowerUpsBalanceWidgetConfigurator
    {
        void Configure(IPowerUpsBalanceWidgetComponent component);
    }
}
