/*
 * One inbox item view. The caller fills it with a status, a GiftableItem and the
 * GiftedItemMessageDto messages, gives it an avatar, and picks an appearance, font, countdown or
 * claim layout. It signals back through the Update and Accept events.
 */
using BB.Assets;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar.Views;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.GiftCenter.Views
{
	public interface IInboxGiftItemView : IContentView, IDisposableOwner, IDisposable
	{
		Size GiftItemSize
		{
			get;
		}

		bool IsCollectionItemVisible
		{
			set;
		}

		event Action Update;

		/// <summary>
		/// Accept passes the item view itself along with its messages, so one handler can serve
		/// many items.
		/// </summary>
		event Action<IInboxGiftItemView, GiftedItemMessageDto[]> Accept;

		void SetAvatar(UserAvatarViewModel avatarModel);

		void SetData(GiftedItemStatus status, GiftableItem giftableItem, GiftedItemMessageDto[] messages);

		void SetView(GiftedItemStatus status, IContentView giftableItemView);

		void SetBlueAppearance();

		void SetGoldAppearance();

		void ItemPlaceholderToPuzzleState();

		void SetupAvatarView();

		void SetFont(string fontName);

		void SetupManualCountdown(DateTime zeroTime);

		void EnableButtonCustomBehavior();

		void SetClaimCreditsView(InboxGiftItemViewAppearanceParameters appearanceParameters);

		void SetClaimChefPointsView(int points);

		void PlayMultiplierAnimation();

		void DisableButtonAccept();
	}
}
