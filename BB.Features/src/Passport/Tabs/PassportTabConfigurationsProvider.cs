/*
 * Returns one shared static TabConfiguration for every passport tab key, with caching on and the
 * active tab neither recreated nor restarted, so the key passed to Get is ignored.
 */
using BB.Controllers;
using BB.Controllers.MultiTab;

namespace BB.Features.Passport.Tabs
{
    public class PassportTabConfigurationsProvider : BB.Controllers.MultiTab.ITabConfigurationsProvider<PassportTab>
    {
        private static readonly TabConfiguration CachingNonRecreatingConfiguration =
            new TabConfiguration(isCacheEnabled: true, recreateActive: false, restartActive: false);

        public TabConfiguration Get(PassportTab tabKey)
        {
            return CachingNonRecreatingConfiguration;
        }
    }
}
