/*
 * Turns the server's ingredient-request response into the view model for the help-friends table.
 * Convert builds the gifting limits from the DTO, maps each request through CreateRequestModel,
 * and asks the inbox timers facade when chef-ingredient gift messages expire. Each request becomes
 * a friend user model, an ingredient view model with a small image path from the path resolver,
 * and an avatar view model from the avatar factory. The three injected services are only read and
 * called, so Convert keeps no state between calls.
 */
using System;
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Models;
using BB.MonosyneExt;
using System.Diagnostics.CodeAnalysis;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;



namespace BB.Features.Chef.Infrastructure
{
    internal class ChefIngredientRequestsModelConverter : IChefIngredientRequestsModelConverter
    {
        private readonly IChefResourcesPathResolver _pathResolver;

        private readonly IInboxTimersFacade _inboxTimersFacade;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;


        public ChefIngredientRequestsModelConverter(IChefResourcesPathResolver pathResolver, IInboxTimersFacade inboxTimersFacade, IUserAvatarViewModelFactory avatarViewModelFactory)
        {
            _pathResolver = pathResolver;
            _inboxTimersFacade = inboxTimersFacade;
            _avatarViewModelFactory = avatarViewModelFactory;
        }

        public ChefIngredientRequestsViewModel Convert(ChefGetIngredientRequestsResponseDto dto)
        {
            // The first two tooltipData entries fill the two tooltip slots. If the list is
            // shorter, ElementAtOrDefault gives the element type's default for the missing entry,
            // and ?. gives null for both slots when the list itself is null. The last argument is
            // always false here.
            var giftingLimitations = new GiftingLimitationsModel(dto.giftingLimitations.ingredientSendAmount,
                dto.giftingLimitations.ingredientRequestAmount,
                dto.giftingLimitations.autoShowTooltip,
                dto.giftingLimitations.tooltipData?.ElementAtOrDefault(0),
                dto.giftingLimitations.tooltipData?.ElementAtOrDefault(1),
                false);
            // Select keeps the server's order, so the table rows follow the order of dto.requests.
            var items = dto.requests.Select(CreateRequestModel).ToList();

            // The expiry time is taken from the gift-message timers, not from the DTO, and one
            // value serves the whole view model.
            var expirationTime = _inboxTimersFacade.GetMessageExpirationDate(MessageType.Gift, RewardType.ChefIngredient);

            return new ChefIngredientRequestsViewModel(items, giftingLimitations, dto.requestsLimit, dto.tierId,
                expirationTime);
        }

        private ChefHelpFriendsTableItemViewModel CreateRequestModel(ChefIngredientRequestDto dto)
        {
            // A last name that is null, empty or only whitespace is dropped together with its
            // separating space. For example, "Ann" and "Lee" give "Ann Lee", while "Ann" and "  "
            // give "Ann".
            var isLastNameValid = !string.IsNullOrWhiteSpace(dto.lastName);
            var lastName = isLastNameValid ? dto.lastName : string.Empty;
            var fullName = dto.firstName + (isLastNameValid ? " " : string.Empty) + lastName;

            var profile = new UserProfileModel
                {UserId = dto.userId, UserName = fullName, Avatar = UserAvatarConverter.ToModel(dto.avatar)};
            // Only online state, level, frame and profile come from the DTO. The invitation status
            // is None and there are no external relations, because these rows come from requests
            // rather than from a friends list.
            var friendUser = new FriendsCenterUserModel(dto.isOnline, dto.level, dto.frameId, profile,
                FriendsCenterInvitationStatus.None, FriendsCenterRelationsModel.NoExternalRelations, null, false);
            // The image path is resolved at small size from the restaurant and ingredient ids, so
            // the same ingredient id can give a different path in a different restaurant.
            var ingredientModel = new ChefHelpFriendsIngredientViewModel(dto.ingredientId, dto.ingredientName,
                _pathResolver.GetIngredientImagePath(dto.restaurantId, dto.ingredientId, ChefResourceSize.Small));
            return new ChefHelpFriendsTableItemViewModel(dto.requestId, dto.restaurantId,
                dto.dateExpiration.ToDateTime(), dto.giftingState, dto.tooltipMessage, friendUser, ingredientModel,
                GetUserAvatarViewModel(friendUser));
        }

        /// <summary>
        /// The four indication flags are OR-ed into one value, so the avatar shows online status,
        /// level, social icon and BB icon together. It uses the profile's avatar, the user's frame
        /// and the user id.
        /// </summary>
        private UserAvatarViewModel GetUserAvatarViewModel(FriendsCenterUserModel user)
        {
            return _avatarViewModelFactory.Create(user.Profile.Avatar, user.FrameId,
                user.ToIndicationModel(UserAvatarIndicationType.OnlineStatus | UserAvatarIndicationType.Level |
                                       UserAvatarIndicationType.SocialIcon | UserAvatarIndicationType.BbIcon), user.Profile.UserId);
        }
    }
}
