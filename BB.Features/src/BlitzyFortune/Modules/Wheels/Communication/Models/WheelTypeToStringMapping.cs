/*
 * Maps each of the five wheel types to a fixed camel-case string name.
 */
using System.Collections.Generic;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal static class WheelTypeToStringMapping
    {
        private static IReadOnlyDictionary<WheelType, string> _wheelTypesToString = new Dictionary<WheelType, string> {
            { WheelType.Inner, "inner" },
            { WheelType.Outer, "outer" },
            { WheelType.BonusInner, "bonusInner" },
            { WheelType.BonusOuter, "bonusOuter" },
            { WheelType.Paid, "paid" }
        };

        /// <summary>
        /// Uses the dictionary indexer, so a wheel type outside the five mapped ones throws
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        public static string GetString(WheelType type) => _wheelTypesToString[type];
    }
}
