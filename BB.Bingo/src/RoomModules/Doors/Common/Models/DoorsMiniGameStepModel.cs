/*
 * Describes one mini-game step by its multiplier, reward state and promo flag.
 */
namespace BB.Bingo.RoomModules.Doors.Common.Models
{
    public class DoorsMiniGameStepModel
    {
        public readonly int Multiplier;
        public readonly int RewardState;
        public readonly bool IsPromo;

        public DoorsMiniGameStepModel(int multiplier, int rewardState, bool isPromo)
        {
            Multiplier = multiplier;
            RewardState = rewardState;
            IsPromo = isPromo;
        }
    }
}
