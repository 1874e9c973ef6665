/*
 * Powerup with no cell modifier; it only carries an id, an icon state and a used flag.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueDoubleXpPowerup : FtuePowerupBase
    {
        public FtueDoubleXpPowerup(int id, string iconState) : base(id, iconState)
        {
        }

        public override FtueCellModifiers CellModifier => FtueCellModifiers.None;
    }
}
