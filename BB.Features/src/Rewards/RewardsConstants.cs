/*
 * Fixed values for reward views: outline sizes and multipliers, the default dauber colour, the
 * outline colour, and a boost time of 1800 seconds, which is 30 minutes.
 */
using BB.Features.Inventory.CustomDaubers;
using Monosyne;

namespace BB.Features.Rewards
{

    public class RewardsConstants
    {
        public const int RewardOutlineSmall = 3;

        public const int RewardViewOutlineWidth = 10;
        public const float RewardViewOutlineMultiplier = 1.1f;
        public const int RewardViewAlphaMultiplier = 8;

        public const int CriticatBoostTimeS = 1800;

        public static readonly Color DefaultDauberColor =
            CustomDauberColors.Pink;
        public static readonly Color RewardViewOutlineColor =
            Color.Black;
    }
}
