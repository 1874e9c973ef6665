/*
 * A treasure-square powerup whose cells carry the chest modifier; everything else, including Use,
 * comes from the base powerup.
 */
using System.Collections.Generic;

namespace BB.Features.FtueRound.Models
{
    public class FtueTreasureSquarePowerup : FtuePowerupWithCellsBase
    {
        public FtueTreasureSquarePowerup(int id, string iconState, IList<FtueCell> cells) : base(id, iconState, cells)
        {
            
        }
        
        public override FtueCellModifiers CellModifier => FtueCellModifiers.Chest;
    }
}
