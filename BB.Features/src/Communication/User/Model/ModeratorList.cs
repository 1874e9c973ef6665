/*
 * Lists moderator user ids as strings; CheckUpdatesResponse carries it.
 */
namespace BB.Features.Communication.User.Model
{
    public class ModeratorList
    {
        public string[] userIDs;
    }
}
