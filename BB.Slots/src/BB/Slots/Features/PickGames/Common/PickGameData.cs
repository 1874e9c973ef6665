/*
 * Base pick game data carrying only the initial amount.
 */
namespace BB.Slots.Features.PickGames.Common
{
    public class PickGameData
    {
        public int InitAmount;
    }
}
