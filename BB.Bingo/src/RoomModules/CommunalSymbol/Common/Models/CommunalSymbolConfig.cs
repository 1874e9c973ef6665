/*
 * Settings for the effect. Default allows no user interaction, uses a 300 ms stagger between
 * column starts, and supplies a card priority order of 1, 0, 3, 2.
 */
namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Models
{
    internal class CommunalSymbolConfig
    {
        /// <summary>
        /// The animator reads CardSymbolStartAnimationDelayMs through the info provider's Config.
        /// </summary>
        public static readonly CommunalSymbolConfig Default = new()
        {
            AreUserInteractionsAllowedDuringEffect = false,
            CardSymbolStartAnimationDelayMs = 300,
            ShowShiftingPriorityCardIds = new [] { 1, 0, 3, 2 }
        };

        public bool AreUserInteractionsAllowedDuringEffect;
        public int CardSymbolStartAnimationDelayMs;
        public int[] ShowShiftingPriorityCardIds;
    }
}
