/*
 * Declares a single void Configure that receives an IBoostsBalanceWidgetComponent, which exposes
 * Clicked, SetBalance by TimeSpan and SetInactive.
 */
using BB.App.Facelift.UserInterface.Widgets.Decorations.Common;
using BB.App.Facelift.UserInterface.Widgets.Decorations.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using Core.Utils;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal interface IBoostsBalanceWidgetConfigurator
    {
        void Configure(IBoostsBalanceWidgetComponent component);
    }
}
