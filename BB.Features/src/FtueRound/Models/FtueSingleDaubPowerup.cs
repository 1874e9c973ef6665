/*
 * A single-daub powerup whose cells carry the flying-daub modifier; using it runs the base
 * powerup's Use and then marks each of its cells ready for daub, skipping null entries.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public class FtueSingleDaubPowerup : FtuePowerupWithCellsBase
    {
        public FtueSingleDaubPowerup(int id, string iconState, IList<FtueCell> cells) : base(id, iconState, cells)
        {
            
        }

        public override FtueCellModifiers CellModifier => FtueCellModifiers.FlyingDaub;

        public override void Use()
        {
            base.Use();
            Cells.ForEach(c => c?.MarkReadyForDaub());
        }
    }
}
