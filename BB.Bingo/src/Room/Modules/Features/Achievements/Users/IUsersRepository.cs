/*
 * Looks up a UserDataModel by user id, either through Get or through the TryGet success-flag
 * pattern.
 */
using BB.Bingo.Room.Common.Communication.Models;

namespace BB.Bingo.Room.Modules.Features.Achievements.Users
{
    internal interface IUsersRepository
    {
        UserDataModel Get(int userId);
        bool TryGet(int userId, out UserDataModel model);
    }
}
