/*
 * Supplies the composition modules for the authenticated scope as a lazily built sequence. Most
 * modules are created without arguments. Only the two frame-rate modules get the dynamic config
 * injected in the constructor.
 */
using System.Collections.Generic;
using BB.App.Panels.Side.Friends.Composition;
using BB.App.Teams.Composition;
using BB.Features.Boosts.Composition;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.FrameRateMonitoring.Composition;
using BB.Features.Inventory.Composition;
using BB.Features.OneReward.Composition;
using BB.Features.Piggy.Composition;
using BB.Features.PowerUps.Composition;
using BB.Features.TopPanel.Composition;
using DynamicConfig;

namespace BB.App.Composition
{
    public class AuthScopeModules : IModules
    {
        private readonly IDynamicConfig _dynamicConfig;

        public AuthScopeModules(IDynamicConfig dynamicConfig)
        {
            _dynamicConfig = dynamicConfig;
        }

        public IEnumerable<ICompositionModule> Modules
        {
            // Because this getter is an iterator, each enumeration of Modules creates new module
            // instances, yielded in the order listed. A consumer that enumerates twice gets two
            // separate sets of objects. Adding a module means adding one more yield line here.
            get
            {
                yield return new TopPanelModule();
                yield return new BoostsModule();
                yield return new PowerUpsModule();
                yield return new OneRewardServiceModule();
                yield return new PiggyModule();
                yield return new InventoryModule();
                yield return new InventoryRewardsModule();
                yield return new MenuPanelModule();
                yield return new FriendsPanelModule();
                yield return new FriendsCenterModule();
                yield return new FrameRateMonitoringModule(_dynamicConfig);
                yield return new FrameRateInstrumentationModule(_dynamicConfig);
                yield return new FeaturesUiAuthModule();
                yield return new ApiAuthModule();
                yield return new MapTeamsModule();
            }
        }
    }
}
