/*
 * Builds a SelectAvatarDataModel from a grid of columns per page and rows, the current avatar and
 * the full avatar list.
 */
namespace BB.Features.EditProfile.Avatar
{
    using BB.Features.EditProfile.Avatar.Models;
    using System.Collections.Generic;
    using BB.Features.User.Avatar.Models;

    public interface ISelectAvatarDataModelFactory
    {
        SelectAvatarDataModel Create(int columnsPerPage, int rowsCount, UserAvatarModel current, IReadOnlyList<UserAvatarModel> avatars);
    }
}
