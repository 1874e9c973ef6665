namespace BB.Bingo.RoomModules.RoundStatus.Common.Models
{
    /// <summary>
    /// Round status data from the modules DTO: the skin its assets come from.
    /// </summary>
    internal class RoundStatusInfoModel
    {
        public readonly string SkinName;

        public RoundStatusInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
