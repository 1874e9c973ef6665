/*
 * Kinds of Pyramid tile; Undefined comes after the four concrete kinds, so its value is 4.
 */
using Newtonsoft.Json;


namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal enum PyramidTileTypes
    {
        Arrow,
        Reward,
        Jackpot,
        Golden,

        Undefined,
    }
}
