/*
 * Profile of a targeted user, holding only the name.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamTargetUserProfileDto {
        public string name;
    }
}
