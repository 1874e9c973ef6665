/*
 * Settings for the fly-item animation: flight duration and delay between items in milliseconds,
 * plus the item count.
 */
using Newtonsoft.Json;


namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems
{
    public class FlyItemsConfig
    {
        public int FlyItemFlyDurationMs;
        public int FlyItemsCount;
        public int DelayBetweenFlyItemsMs;
    }
}
