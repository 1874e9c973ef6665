/*
 * Carries a single skin name, fixed when the model is built.
 */
namespace BB.Bingo.RoomModules.RoundPlayers.Common.Models
{
    internal class RoundPlayersInfoModel
    {
        public readonly string SkinName;

        public RoundPlayersInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
