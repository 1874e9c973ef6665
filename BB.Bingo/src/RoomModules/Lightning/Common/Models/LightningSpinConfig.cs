/*
 * Reel spin settings: spin duration, velocity and time, a per-item delay, the index of the empty
 * symbol, the reel strip as symbol names, and the symbol models. Default is a single shared static
 * instance with fixed values. Changes to its fields or arrays are seen by every reader, including
 * LightningConfig.Default, which holds this same object.
 */
using BB.Bingo.Room.Modules.Features.Slots.Reels;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningSpinConfig
    {
        public int SpinDurationMs;
        
        public float SpinVelocity;

        public float SpinTime;

        public int ReelItemDelayDurationMs;

        public int EmptySymbolIndex;
        
        /// <summary>
        /// In Default the strip lists eight names, and each of them is also an InstanceName among
        /// the ten ReelSymbols entries.
        /// </summary>
        public string[] ReelStrip;

        public ReelSymbolModel[] ReelSymbols;

        public static LightningSpinConfig Default = new LightningSpinConfig
        {
            SpinDurationMs = 2000,
            SpinVelocity = 3750f,
            SpinTime = 2000f,
            ReelItemDelayDurationMs = 50,
            EmptySymbolIndex = 0,
            ReelStrip = new[] {
                "2",
                "3",
                "4",
                "6",
                "7",
                "8",
                "9",
                "10"
            },
            ReelSymbols = new[]
            {
                new ReelSymbolModel { InstanceName = "1"},
                new ReelSymbolModel { InstanceName = "2"},
                new ReelSymbolModel { InstanceName = "3"},
                new ReelSymbolModel { InstanceName = "4"},
                new ReelSymbolModel { InstanceName = "5"},
                new ReelSymbolModel { InstanceName = "6"},
                new ReelSymbolModel { InstanceName = "7"},
                new ReelSymbolModel { InstanceName = "8"},
                new ReelSymbolModel { InstanceName = "9"},
                new ReelSymbolModel { InstanceName = "10"},
            },
        };
    }
}
