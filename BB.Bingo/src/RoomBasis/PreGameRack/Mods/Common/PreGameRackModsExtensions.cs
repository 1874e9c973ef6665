/*
 * Helpers that test a PreGameRackModFlags value for single room mods. Every Is...Active check goes
 * through ContainActive, and IsDefault is true only when the value equals None.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Mods.Common
{
    internal static class PreGameRackModsExtensions
    {
        public static bool IsDefault(this PreGameRackModFlags roomMod) => roomMod == PreGameRackModFlags.None;

        public static bool IsRoomEventActive(this PreGameRackModFlags roomMod) =>
            roomMod.ContainActive(PreGameRackModFlags.RoomEvent);

        public static bool IsRoomFeatureEventActive(this PreGameRackModFlags roomMod) =>
            roomMod.ContainActive(PreGameRackModFlags.RoomFeatureEvent);

        public static bool IsMegaEventActive(this PreGameRackModFlags roomMod) =>
            roomMod.ContainActive(PreGameRackModFlags.MegaEvent);

        public static bool IsFreeRoundActive(this PreGameRackModFlags roomMod) =>
            roomMod.ContainActive(PreGameRackModFlags.FreeRound);

        public static bool IsQuestActive(this PreGameRackModFlags roomMod) =>
            roomMod.ContainActive(PreGameRackModFlags.Quest);

        public static bool IsSaleActive(this PreGameRackModFlags roomMod) =>
            roomMod.ContainActive(PreGameRackModFlags.Sale);

        public static bool IsBoostActive(this PreGameRackModFlags roomMod) =>
            roomMod.ContainActive(PreGameRackModFlags.Boost);

        /// <summary>
        /// True only when every bit of mod is also set in roomMod. For example, RoomEvent|Sale
        /// tested against Sale gives true, but tested against Sale|Boost gives false.
        /// </summary>
        public static bool ContainActive(this PreGameRackModFlags roomMod, PreGameRackModFlags mod) => (roomMod & mod) == mod;
    }
}
