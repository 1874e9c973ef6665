/*
 * Client-side daily bonus state; Available and Ready are computed on each read from Time.Now and
 * NextDate, so they change as time passes without any field being updated.
 */
namespace BB.Features.DailyBonus.Models
{
    using System;
    using System.Collections.Generic;
    using Features.LootInformation.Models;

    public class DailyBonusModel
    {
        public long Coins;

        public long Credits;

        public IReadOnlyList<DailyBonusInfoModel> CoinsInfo;

        public IReadOnlyList<DailyBonusInfoModel> CreditsInfo;

        public DailyBonusState State;

        public DateTime NextDate;

        public LootInfoTooltipModel LootInfo;

        public bool Available
        {
            get { return Time.Now > NextDate; }
        }

        public bool Ready
        {
            get
            {
                // Ready also holds in the CoolingDown state once NextDate has passed, since
                // Available alone is enough.
                return Available || State == DailyBonusState.ReadyToCollect ||
                       State == DailyBonusState.ReadyToSpin;
            }
        }
    }
}
