/*
 * Dice counter plus a progress value against a maximum. Value and Max are fixed at construction,
 * while Dice can change afterwards.
 */
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.DiceMetaChallange.Infrastructure.Models
{
    public class DiceMetaItemsProgressModel
    {
        public readonly int Max;
        public int Dice { get; set; }
        public readonly int Value;

        public DiceMetaItemsProgressModel(int value, int max, int dice)
        {
            Value = value;
            Max = max;
            Dice = dice;
        }
    }
}
