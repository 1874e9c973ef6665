/*
 * Maps the integer action code of a scatter field onto the shared PickAction enum, so the common
 * pick game logic can read scatter results.
 */
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters
{
    class DefaultScatterActionConverter : IPickGameActionConverter
    {
        public PickAction Convert(int action)
        {
            // Casting any int to ScatterAction succeeds, so codes with no matching case are not
            // rejected here. They fall to the default branch and become PickAction.Undefined. Two
            // names differ between the enums: RewardMultiplier becomes Multiplier, and the
            // Bronze/Silver/Gold values become AddBronze/AddSilver/AddGold.
            switch ((ScatterAction) action)
            {
                case ScatterAction.Reward:
                    return PickAction.Reward;
                case ScatterAction.Advance:
                    return PickAction.Advance;
                case ScatterAction.PickAgain:
                    return PickAction.PickAgain;
                case ScatterAction.Lose:
                    return PickAction.Lose;
                case ScatterAction.RewardMultiplier:
                    return PickAction.Multiplier;
                case ScatterAction.Bronze:
                    return PickAction.AddBronze;
                case ScatterAction.Silver:
                    return PickAction.AddSilver;
                case ScatterAction.Gold:
                    return PickAction.AddGold;
                default:
                    return PickAction.Undefined;
            }
        }
    }
}
