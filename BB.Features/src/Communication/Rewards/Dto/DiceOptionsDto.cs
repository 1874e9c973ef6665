/*
 * Dice mini-feature data inside reward options.
 */
using BB.Features.Dice.Common;

namespace BB.Features.Communication.Rewards.Dto
{
    public class DiceOptionsDto
    {
        public int id;
        public string theme_name;
        public DiceItemType item_type;
        public int points;
    }
}
