using BB.App.Facelift.UserInterface.Widgets.Decorations.Common;
using BB.App.Facelift.UserInterface.Widgets.Decorations.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Facelift.UserInterface.Widgets.Commands;
using BB.Features.Facelift.UserInterface.Widgets.Context;
using BB.Features.Facelift.UserInterface.Widgets.MarqueeTimer;
using BB.Features.Profile.BalanceProviders;
using BB.Features.Views.AutoInit;
using Core.Utils;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Widgets
{
    /// <summary>
    /// Binds the credits balance widget, including its decorations, to its data and commands.
    /// </summary>
    public interface ICreditsBalanceWidgetConfigurator
    {
        void Configure(ICreditsBalanceWidgetComponent component);
    }
}
