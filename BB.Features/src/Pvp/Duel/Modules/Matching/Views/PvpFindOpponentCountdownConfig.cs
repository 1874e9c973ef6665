/*
 * Find-opponent countdown settings in seconds; restarts draw a random length from MinValueSec up
 * to MaxValueSec.
 */
namespace BB.Features.Pvp.Duel.Modules.Matching.Views
{
    internal class PvpFindOpponentCountdownConfig
    {
        public int InitialValueSec;
        public bool RestartCountdownOnZero;
        public int MinValueSec;
        public int MaxValueSec;
    }
}
