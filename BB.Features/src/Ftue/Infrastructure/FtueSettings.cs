/*
 * Reads the scripted round city id and the BCS tutorial city id from dynamic config once, at
 * construction. Both properties are get-only, so later config changes do not reach an existing
 * instance.
 */
using DynamicConfig;

namespace BB.Features.Ftue.Infrastructure
{
    internal class FtueSettings : IFtueSettings
    {
        private const string ScriptedRoundCityIdKey = "ftue:scripted_round_city_id";
        private const string BcsTutorialCityIdKey = "ftue:bcs_tutorial_city_id";

        public FtueSettings(IDynamicConfig dynamicConfig)
        {
            ScriptedRoundCityId = dynamicConfig.Get<int>(ScriptedRoundCityIdKey);
            BcsTutorialCityId = dynamicConfig.Get<int>(BcsTutorialCityIdKey);
        }

        public int ScriptedRoundCityId { get; }

        public int BcsTutorialCityId { get; }
    }
}
