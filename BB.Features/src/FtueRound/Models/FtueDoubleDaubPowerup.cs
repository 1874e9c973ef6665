/*
 * Powerup whose cells get the FlyingDaub modifier and are marked ready for daub when it is used.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public class FtueDoubleDaubPowerup : FtuePowerupWithCellsBase
    {
        public FtueDoubleDaubPowerup(int id, string iconState, IList<FtueCell> cells) 
            : base(id, iconState, cells)
        {
        }

        public override FtueCellModifiers CellModifier => FtueCellModifiers.FlyingDaub;

        public override void Use()
        {
            base.Use();
            // Null entries are skipped, and each cell that is marked raises ReadyForDaub to its
            // card.
            Cells.ForEach(c => c?.MarkReadyForDaub());
        }
    }
}
