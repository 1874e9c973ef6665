/*
 * Data for the outro popup: one row per prize action, plus a total.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Features.PickGames.Common.Models;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models
{
    internal class LuckyLadyOutroModel
    {
        public IReadOnlyDictionary<PickAction, LuckyLadyOutroRowModel> Rows;
        /// <summary>
        /// Only rows with exactly three picks pay out; for example, counts 3 and 2 with wins 100
        /// and 50 give 100. If Rows is null, the total is 0.
        /// </summary>
        public long TotalWin => Rows?.Where(m => m.Value.Count == 3).Sum(m => m.Value.WinAmount) ?? 0;
    }

    internal class LuckyLadyOutroRowModel
    {
        public PickAction Action;
        public string Name;
        public int Count;
        public int WinAmount;
    }
}
