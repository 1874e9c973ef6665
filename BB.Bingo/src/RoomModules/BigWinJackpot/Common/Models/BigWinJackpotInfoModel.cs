/*
 * Jackpot module configuration: skin name, supported bundle ids and indicator states by mode.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Models
{
    internal class BigWinJackpotInfoModel
    {
        /// <summary>
        /// Shared disabled instance. Only Enabled is set, to false; SkinName, SupportedBundleIds
        /// and IndicatorStates stay null.
        /// </summary>
        public static readonly BigWinJackpotInfoModel Disabled = new BigWinJackpotInfoModel(false);

        public readonly string SkinName;
        public readonly bool Enabled;
        public readonly IReadOnlyList<int> SupportedBundleIds;
        public readonly IReadOnlyDictionary<int, BigWinJackpotIndicatorStateModel> IndicatorStates;

        private BigWinJackpotInfoModel(bool enabled)
        {
            Enabled = enabled;
        }

        public BigWinJackpotInfoModel(
            string skinName,
            IDictionary<int, BigWinJackpotIndicatorStateModel> states,
            IReadOnlyList<int> supportedBundleIds) : this(true)
        {
            SkinName = skinName;
            SupportedBundleIds = supportedBundleIds;
            // Exposes the states through a read-only wrapper.
            IndicatorStates = DictionaryExtensions.AsReadOnly(states);
        }
    }
}
