/*
 * Supplies the composition modules for an updated authenticated scope: top panel, boosts,
 * power-ups, piggy, inventory, menu and friends panels, frame-rate monitoring and map teams. It
 * holds only the dynamic config, which it forwards to the two frame-rate modules. The Modules
 * iterator builds new module instances on each enumeration, in the listed order.
 */
using System.Collections.Generic;
using BB.App.Panels.Side.Friends.Composition;
using BB.App.Teams.Composition;
using BB.Features.Boosts.Composition;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.FrameRateMonitoring.Composition;
using BB.Features.Inventory.Composition;
using BB.Features.Piggy.Composition;
using BB.Features.PowerUps.Composition;
using BB.Features.TopPanel.Composition;
using DynamicConfig;

namespace BB.App.Composition
{
    public class AuthScopeUpdatedModules : IModules
    {
        private readonly IDynamicConfig _dynamicConfig;

        public AuthScopeUpdatedModules(IDynamicConfig dynamicConfig)
        {
            _dynamicConfig = dynamicConfig;
        }

        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                yield return new TopPanelModule();
                yield return new BoostsModule();
                yield return new PowerUpsModule();
                yield return new PiggyModule();
                yield return new InventoryModule();
                yield return new InventoryRewardsModule();
                yield return new MenuPanelModule();
                yield return new FriendsPanelModule();
                yield return new FriendsCenterModule();
                // Both frame-rate modules receive the same dynamic config instance stored by the
                // constructor.
                yield return new FrameRateMonitoringModule(_dynamicConfig);
                yield return new FrameRateInstrumentationModule(_dynamicConfig);
                yield return new FeaturesUiAuthModule();
                yield return new MapTeamsModule();
            }
        }
    }
}
