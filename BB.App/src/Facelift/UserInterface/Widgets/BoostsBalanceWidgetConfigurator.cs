/*
 * Shows the smallest remaining amount among active global boosts that are not transient and are
 * sold in the store, or marks the widget inactive when there are none.
 */
using System.Linq;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Boosts;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class BoostsBalanceWidgetConfigurator : IBoostsBalanceWidgetConfigurator
    {
        private readonly IBoostsManager _manager;

        public BoostsBalanceWidgetConfigurator(IBoostsManager manager)
        {
            _manager = manager;
        }

        public void Configure(IBoostsBalanceWidgetComponent component)
        {
            // ToList makes the filtered list concrete, so Any and Min both read the same snapshot.
            var activeStoreBoosts = _manager.GetActiveGlobalBoosts()
                .Where(b => !b.Transient && b.AvailableInStore)
                .ToList();

            if (activeStoreBoosts.Any())
            {
                // For example, store boosts with Remaining 30 and 120 show 30.
                var min = activeStoreBoosts.Min(b => b.Remaining);
                component.SetBalance(min);
            }
            else
            {
                component.SetInactive();
            }
        }
    }
}
