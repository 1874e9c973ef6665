/*
 * One prize pool: Label picks the button's label state, and Amount gives its value.
 */
namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models
{
    internal class PuppyLovePrizePool
    {
        public int Label;
        public int Amount;
    }
}
