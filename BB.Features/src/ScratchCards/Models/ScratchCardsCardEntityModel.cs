/*
 * Holds one scratch-card tile entity: its raw type tag, its reward, and a tile type that the
 * constructor works out once from the tag.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.ScratchCards.Models
{
    class ScratchCardsCardEntityModel
    {
        public readonly string TypeTag;
        public readonly ScratchCardsTileType Type;
        public readonly RewardModel Reward;

        public ScratchCardsCardEntityModel(string typeTag, RewardModel reward)
        {
            // The tag is lowercased before the switch, so matching ignores case: "GEM" and "Gem"
            // both give Gem. A null tag throws here. Any other tag, including an empty one, falls
            // through to Ordinal.
            TypeTag = typeTag.ToLowerInvariant();
            Reward = reward;
            switch (TypeTag)
            {
                case "super":
                    Type = ScratchCardsTileType.Super;
                    break;
                case "item":
                    Type = ScratchCardsTileType.Item;
                    break;
                case "gem":
                    Type = ScratchCardsTileType.Gem;
                    break;
                case "progressive":
                    Type = ScratchCardsTileType.Progressive;
                    break;
                default:
                    Type = ScratchCardsTileType.Ordinal;
                    break;
            }
        }

        /// <summary>
        /// Index is the only settable member, and the constructor leaves it at 0.
        /// </summary>
        public int Index { get; set; }
    }
}
