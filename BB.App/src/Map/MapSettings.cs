/*
 * Reads the map animation and slots map flags from dynamic config once, at construction, and keeps
 * those values unchanged afterwards.
 */
using DynamicConfig;

namespace BB.App.Map
{
    public class MapSettings : IMapSettings
    {
        public bool AnimationEnabled { get; }
        public bool SlotsMapEnabled { get; }

        public MapSettings(IDynamicConfig dynamicConfig)
        {
            AnimationEnabled = dynamicConfig.Get<bool>("map:animated");
            SlotsMapEnabled = dynamicConfig.Get<bool>("map:slots_map_enabled");
        }
    }
}
