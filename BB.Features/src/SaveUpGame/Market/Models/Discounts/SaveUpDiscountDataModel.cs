/*
 * Immutable discount timing and percentage. Each time is null when the server sent no timestamp
 * for it.
 */
using System;

namespace BB.Features.SaveUpGame.Market.Models.Discounts
{
    internal class SaveUpDiscountDataModel
    {
        public readonly DateTime? StartTime;
        public readonly DateTime? EndTime;
        public readonly float Percentage;

        public SaveUpDiscountDataModel(DateTime? startTime, DateTime? endTime, float percentage)
        {
            StartTime = startTime;
            EndTime = endTime;
            Percentage = percentage;
        }
    }
}
