/*
 * Powerup that applies no cell modifier; it only carries an id, an icon state and a used flag.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueDoubleWinningsPowerup : FtuePowerupBase
    {
        public FtueDoubleWinningsPowerup(int id, string iconState) : base(id, iconState)
        {
        }

        public override FtueCellModifiers CellModifier => FtueCellModifiers.None;
    }
}
