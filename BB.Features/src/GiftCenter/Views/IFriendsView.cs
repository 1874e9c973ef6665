/*
 * Contract for the friends list screen, with traffic in two directions. The view raises events for
 * the chosen action, the reward type, the filter, the search text, select-all, send and connect. A
 * caller pushes data and state back through the update, text and enable or disable methods. The
 * With... methods return the same interface, so setup can be chained before the view is shown.
 * GiftableItemSize and FriendsPerRow are read-only layout values for whoever builds the list data.
 */
using BB.Assets;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;
using Facebook.Common;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.GiftCenter.Views
{
	public interface IFriendsView : IContentView
	{
		Size GiftableItemSize
		{
			get;
		}

		int FriendsPerRow
		{
			get;
		}

		event Action<MessageType> ActionChanged;

		event Action<RewardType> RewardTypeChanged;

		event Action<GiftCenterFriendsFilter> FilterTypeChanged;

		string SearchString
		{
			get;
		}

		GiftCenterFriendsFilter Filter
		{
			get;
		}

		event Action<string> SearchChanged;

		event Action<bool> SelectAllChanged;

		event Action Send;

		event Action ConnectClicked;

		/// <summary>
		/// This overload takes an explicit message type, reward type and filter; the next one takes
		/// a single FriendsFilterType preset instead.
		/// </summary>
		IFriendsView WithFilters(MessageType messageType, RewardType rewardType, GiftCenterFriendsFilter filter);

		IFriendsView WithFilters(FriendsFilterType filterType);

		IFriendsView WithMaxSelectedFriends(int maxSelectedFriends);

		IFriendsView WithGiftableItem(IContentView giftableItemView, string giftName);

		/// <summary>
		/// Returns an IDisposable handle for the caller to dispose.
		/// </summary>
		IDisposable Loading(bool hideFriends = false);

		/// <summary>
		/// The item count is passed next to the data model rather than read from it.
		/// </summary>
		void UpdateData(IDataModel friends, int count);

		void SelectedFriendsText(int count, int max);

		void SelectAllState(bool select);

		void ChangeFilter(GiftCenterFriendsFilter filter);

		void DisableSend();

		void EnableSend();

		void DisableSelect();

		void EnableSelect();

		void ShowMessage(string message);

		void HideMessage();

		void FilterState(GiftCenterFriendsFilter filter, bool enabled);

		void ClearSearch();

		void EnableFbIcon();

		void SetFriendsListContent();

		void SetFacebookConnectContent();

		void HideRequestTab();

		void RequestOnly();

		void SendOnly();

		void ShowGift();

		void HideGiftItemFrame();
	}
}
