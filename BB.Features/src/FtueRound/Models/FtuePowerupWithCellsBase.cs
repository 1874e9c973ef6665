/*
 * Powerup base that also holds the list of cells the powerup applies to.
 */
using System.Collections.Generic;

namespace BB.Features.FtueRound.Models
{
    public abstract class FtuePowerupWithCellsBase : FtuePowerupBase
    {
        public readonly IList<FtueCell> Cells;

        protected FtuePowerupWithCellsBase(int id, string iconState, IList<FtueCell> cells) : base(id, iconState)
        {
            Cells = cells;
        }
    }
}
