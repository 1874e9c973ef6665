/*
 * Holds the skin name, the two dauber names and the active flag that ToModel fills.
 */
namespace BB.Bingo.RoomModules.LightsOn.Common.Models
{
    internal class LightsOnInfoModel
    {
        public string ModName;
        public string DauberName;
        public string DauberPromoName;
        public bool IsActive;
    }
}
