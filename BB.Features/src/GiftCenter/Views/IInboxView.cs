/*
 * Inbox list contract. Items are added as IContentView instances, removed one at a time or all
 * together, and re-laid out on request. Loading, locking and recent senders are set from outside.
 * Setup calls choose the banner, the login button and the send or request buttons. The view raises
 * ToSendRequestTab, LoginClicked and BannerClicked.
 */
using BB.Assets;
using BB.Features.Communication.Gifts.Dto;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using System;

namespace BB.Features.GiftCenter.Views
{
	public interface IInboxView : IContentView, IDisposableOwner, IDisposable
	{
		int TrsCreditsHours
		{
			set;
		}

		bool IsTrsBannerAvailable
		{
			get;
		}

		AnimationLayer AnimationLayer
		{
			get;
		}

		event Action ToSendRequestTab;

		event Action LoginClicked;

		event Action BannerClicked;

		void WithTrsBannerForClaimGifts();

		void WithSocialLoginButton();

		void WithSendGiftButton();

		void WithSendAndRequestGiftButton();

		void WithNonSocialFeaturesView();

		void WithAnimationLayer(AnimationLayer animationLayer);

		void ShowRecent(RecentSendersDto recentSenders);

		IDisposable Loading(bool hideGifts = false);

		void RemoveAllInboxItems();

		/// <summary>
		/// The visibility callback is optional and receives a GameComponent.
		/// </summary>
		void AddInboxItem(IContentView item, Action<GameComponent> parentVisibilityChanged = null);

		void UpdateLayout();

		void RemoveItem(IContentView item);

		void ShowGifts();

		void LockContent();

		void UnlockContent();

		/// <summary>
		/// Accepts an IInboxContentView, linking the two inbox contracts.
		/// </summary>
		void SetContentView(IInboxContentView inboxContentView);
	}
}
