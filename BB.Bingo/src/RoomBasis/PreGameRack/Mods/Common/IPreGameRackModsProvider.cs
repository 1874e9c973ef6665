/*
 * Declares one call that returns the room's active mod flags, combined into one value.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Mods.Common {
    internal interface IPreGameRackModsProvider {
        PreGameRackModFlags GetRoomMods();
    }
}
