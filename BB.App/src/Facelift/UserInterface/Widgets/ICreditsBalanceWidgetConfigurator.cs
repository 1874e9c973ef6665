/*
 * Declares a single void Configure receiving a credits balance component, which exposes Clicked,
 * SetBalance and a DecorationsContainer node.
 */
using BB.App.Facelift.UserInterface.Widgets.Decorations.Common;
using BB.App.Facelift.UserInterface.Widgets.Decorations.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using Core.Utils;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Widgets
{
    public interface ICreditsBalanceWidgetConfigurator
    {
        void Configure(ICreditsBalanceWidgetComponent component);
    }
}
