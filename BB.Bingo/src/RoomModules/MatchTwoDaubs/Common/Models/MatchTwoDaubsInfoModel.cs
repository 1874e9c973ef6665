/*
 * Plain data holder for the mod name, two dauber names and an active flag.
 */
namespace BB.Bingo.RoomModules.MatchTwoDaubs.Common.Models
{
    internal class MatchTwoDaubsInfoModel
    {
        public string ModName;
        public string DauberFirstName;
        public string DauberSecondName;
        public bool IsActive;
    }
}
