/*
 * Shared wheel bonus constants; as public const values they are compiled into callers, so changing
 * one requires rebuilding dependent assemblies.
 */
namespace BB.Slots.Features.PickGames.WheelBonus.Common.Utils
{
    public static class WheelBonusConstants
    {
        public const int MinBigWinMultiplier = 10;
        public const int WheelStartDelay = 1000;
        public const int WheelStopDelay = 1500;

        public const string BackgroundState = "BackgroundState";
    }
}
