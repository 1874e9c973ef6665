/*
 * Indicator data keyed by mode id, with the entry for the lowest mode id picked out once at
 * construction. Each entry holds the mode's timestamp, value and rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Models
{
    public class BigWinJackpotIndicatorModel
    {
        public readonly IReadOnlyDictionary<int, BigWinJackpotIndicatorModeModel> Modes;
        public readonly int MinModeId;
        public readonly BigWinJackpotIndicatorModeModel MinModeModel;

        public BigWinJackpotIndicatorModel(IReadOnlyDictionary<int, BigWinJackpotIndicatorModeModel> modes)
        {
            Modes = modes;
            
            // The selection is made by key, not by value: for keys {3, 1, 2}, MinModeId is 1 and
            // MinModeModel is the entry for mode 1.
            var minMode = Modes.MinBy(x => x.Key);

            MinModeId = minMode.Key;
            MinModeModel = minMode.Value;
        }
    }

    public class BigWinJackpotIndicatorModeModel
    {
        public DateTime Timestamp;
        public float Value;
        public float Rate;
    }
}
