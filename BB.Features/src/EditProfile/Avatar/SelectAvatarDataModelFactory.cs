/*
 * Builds the grid data model for the avatar picker: one cell for the social slot, one per built-in
 * avatar and, when needed, one for the current avatar. The social slot sits at index 0 and holds
 * the session's social avatar or, without one, a stub marked for social connect. A non-stub
 * current avatar is selected and checked. That happens in the social slot if the two match, or
 * else in a cell of its own at index rowsCount, with the built-in avatars filled in around it.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.EditProfile.Avatar.Models;
using BB.Features.Communication;

namespace BB.Features.EditProfile.Avatar
{
    internal class SelectAvatarDataModelFactory : ISelectAvatarDataModelFactory
    {
        private readonly GameSession _gameSession;

        public SelectAvatarDataModelFactory(
            GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public SelectAvatarDataModel Create(int columnsPerPage, int rowsCount, UserAvatarModel current, IReadOnlyList<UserAvatarModel> avatars)
        {
            // One slot per built-in avatar plus the social slot; the array grows by one below only
            // for an unlisted current avatar.
            var viewModels = new SelectAvatarViewModel[avatars.Count + 1];

            // After the selection step this holds the index of the selected cell: 0, or rowsCount
            // when the current avatar gets its own cell.
            var socialIndex = 0;
            if (_gameSession.HasSocialNetworkId)
            {
                viewModels[socialIndex] = CreateViewModel(UserAvatarConverter.CreateSocial(_gameSession.SocialNetworkId));
            }
            else
            {
                viewModels[socialIndex] = CreateViewModel(UserAvatarModel.Stub);
                viewModels[socialIndex].SocialConnect = true;
            }

            if (!current.IsStub)
            {
                if (!current.IsSame(viewModels[socialIndex].Avatar))
                {
                    socialIndex = rowsCount;
                    // A current avatar that is none of the built-in ones needs a cell of its own.
                    if (!avatars.Any(current.IsSame))
                    {
                        System.Array.Resize(ref viewModels, viewModels.Length + 1);
                    }
                    viewModels[socialIndex] = CreateViewModel(current);
                }

                viewModels[socialIndex].Selected = true;
                viewModels[socialIndex].Checked = true;
            }

            // Example: 6 built-ins, rowsCount 2, current equal to built-in 3. Slot 1 gets built-in
            // 0, slot 2 is current, and slots 3 to 6 get built-ins 1, 2, 4 and 5.
            var avatarIndex = 0;
            var viewModelIndex = 1;
            void PropagateAvatar()
            {
                // A built-in avatar equal to the current one is skipped since it already has a
                // cell.
                var avatar = avatars[avatarIndex++];
                if (!current.IsSame(avatar))
                {
                    viewModels[viewModelIndex++] = CreateViewModel(avatar);
                }
            }
            while (viewModelIndex < socialIndex) PropagateAvatar();
            // Steps over the selected cell so the second loop fills every slot after it.
            viewModelIndex = socialIndex + 1;
            while (viewModelIndex < viewModels.Length) PropagateAvatar();

            return new SelectAvatarDataModel(columnsPerPage, rowsCount, viewModels);
        }

        private static SelectAvatarViewModel CreateViewModel(UserAvatarModel avatar)
        {
            return new SelectAvatarViewModel
                   {
                       Avatar = avatar,
                   };
        }
    }
}
