/*
 * Accepts factories for user avatar views, built either from a size alone or from an avatar model
 * and a size, and for place views built from an int place.
 */
using BB.Assets;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using Monosyne;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentUserInfoViewSetter
    {
        void SetUserAvatarViewFactory(Func<Size, IUserAvatarView> userAvatarViewFactory);
        void SetUserAvatarViewFactory(Func<UserAvatarModel, Size, IUserAvatarView> userAvatarViewFactory);
        void SetUserPlaceViewFactory(Func<int, IContentView> userPlaceViewFactory);
    }
}
