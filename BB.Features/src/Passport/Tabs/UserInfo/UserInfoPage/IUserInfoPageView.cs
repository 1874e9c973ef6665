/*
 * User profile page view. It is filled in through chained With calls that each return the view,
 * and it raises events when the avatar, flag, dauber, join-Facebook and experience areas are
 * clicked. The avatar and dauber are given as factories keyed by Size, while the flag is passed in
 * as a ready view.
 */
using System;
using BB.Assets;
using BB.Features.Passport.Elements.Daubers;
using BB.Features.Passport.Elements.Flags;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Passport.Tabs.UserInfo.UserInfoPage
{
	public interface IUserInfoPageView : IContentView
	{
		event Action AvatarClicked;

		event Action FlagClicked;

		event Action DauberClicked;

		event Action JoinFacebookClicked;

		/// <summary>
		/// Unlike the other events, this one passes a ContainerNode, which the handler can use as
		/// an anchor.
		/// </summary>
		event Action<ContainerNode> ExperienceInfoClicked;

		IUserInfoPageView WithName(String name);

		/// <summary>
		/// Takes a factory instead of a view, so the page supplies the Size when the avatar view is
		/// created.
		/// </summary>
		IUserInfoPageView WithAvatar(Func<Size, IUserAvatarView> userAvatarViewFactory);

		IUserInfoPageView WithFlag(IFlagView flagView);

		IUserInfoPageView WithDauber(Func<Size, IDauberView> dauberViewFactory);

		IUserInfoPageView WithLevel(Int64 level);

		IUserInfoPageView WithExperience(Int64 completed, Int64 needed);

		IUserInfoPageView WithTotalBingos(Int32 bingos);

		IUserInfoPageView WithMemberSince(DateTime date);

		IUserInfoPageView WithCardsPlayed(Int32 cards);

		IUserInfoPageView WithStars(Int64 stars);

		IUserInfoPageView WithStamps(Int64 stamps);

		IUserInfoPageView WithDailyCoins(Int64 coins);

		IUserInfoPageView WithDailyCredits(Int64 credits);

		IUserInfoPageView WithAchievments(Int32 achievments);

		IUserInfoPageView WithJoinFacebook();

		/// <summary>
		/// Replaces the avatar from a new model after setup. It returns nothing, unlike the chained
		/// With calls.
		/// </summary>
		void ChangeAvatar(UserAvatarViewModel userAvatarModel);
	}
}
