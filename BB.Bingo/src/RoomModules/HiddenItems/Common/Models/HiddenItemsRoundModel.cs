/*
 * Holds whether the boost is active for the round.
 */
namespace BB.Bingo.RoomModules.HiddenItems.Common.Models
{
    internal class HiddenItemsRoundModel
    {
        public readonly bool IsBoostActive;

        public HiddenItemsRoundModel(bool isBoostActive)
        {
            IsBoostActive = isBoostActive;
        }
    }
}
