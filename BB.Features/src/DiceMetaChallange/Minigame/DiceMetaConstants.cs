/*
 * Fixed limit of five primary missions, so valid mission indexes run from 0 to 4.
 */
namespace BB.Features.DiceMetaChallange.Minigame
{
    internal class DiceMetaConstants
    {
        public const int MaxPrimaryMissionsCount = 5;
        public const int MaxPrimaryMissionIndex = MaxPrimaryMissionsCount - 1;

    }
}
