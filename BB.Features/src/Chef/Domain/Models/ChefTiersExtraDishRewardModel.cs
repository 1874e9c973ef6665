/*
 * Immutable tier bonus for extra dish rewards: a percent and an end time; this type never checks
 * whether that time has passed.
 */
using System;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTiersExtraDishRewardModel
    {
        public readonly int Percent;
        public readonly DateTime EndTime;

        public ChefTiersExtraDishRewardModel(int percent, DateTime endTime)
        {
            Percent = percent;
            EndTime = endTime;
        }
    }
}
