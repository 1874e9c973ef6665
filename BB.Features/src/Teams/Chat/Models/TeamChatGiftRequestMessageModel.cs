/*
 * Holds the members listed on a gift-request chat row and the time it was posted, as data for a
 * chat table row.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatGiftRequestMessageModel : ITeamChatTableTemplateModel
    {
        public readonly TeamChatUserInfoModel[] Users;
        public readonly long PostedAt;

        public TeamChatGiftRequestMessageModel(TeamChatUserInfoModel[] users, long postedAt)
        {
            Users = users;
            PostedAt = postedAt;
        }
    }
}
