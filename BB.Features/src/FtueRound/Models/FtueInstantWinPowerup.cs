/*
 * Powerup whose cells get the InstantWin modifier, which lets a single daubed cell complete the
 * card's bingo pattern.
 */
using System.Collections.Generic;

namespace BB.Features.FtueRound.Models
{
    public class FtueInstantWinPowerup : FtuePowerupWithCellsBase
    {
        public FtueInstantWinPowerup(int id, string iconState, IList<FtueCell> cells)
            : base(id, iconState, cells)
        {
        }

        public override FtueCellModifiers CellModifier => FtueCellModifiers.InstantWin;
    }
}
