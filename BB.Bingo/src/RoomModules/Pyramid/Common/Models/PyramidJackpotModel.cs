/*
 * Holds the jackpot's increment entries together with the sum of their values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidJackpotModel
    {
        public readonly IReadOnlyList<PyramidJackpotIncrementItemModel> Increments;
        public readonly Int32 TotalIncrementValue;

        public PyramidJackpotModel(IReadOnlyList<PyramidJackpotIncrementItemModel> increments)
        {
            Increments = increments;
            // Computed once at construction: values 5, 10 and 20 give 35, and an empty list gives
            // 0. LINQ's Int32 Sum throws on overflow.
            TotalIncrementValue = Increments.Sum(i => i.Value);
        }
    }
}
