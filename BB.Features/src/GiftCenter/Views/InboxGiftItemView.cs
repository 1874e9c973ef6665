/*
 * Drives one inbox gift row and reports taps on its accept button. The caller fills the row
 * through SetData, SetView, the appearance setters and the claim-view setters. SetData stores the
 * status and messages that OnAcceptClicked later reads, so a tap raises Update for a gift that
 * needs an app update and raises Accept otherwise. SetClaimCreditsView arms the multiplier switch
 * animation, and PlayMultiplierAnimation plays it at most once. SetupAvatarView must run before
 * SetAvatar, and EnableButtonCustomBehavior must run before taps are reported.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Assets.Common;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;
using BB.Features.OneReward;
using BB.Features.Resources.Remote;
using BB.Features.User.Avatar.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.GiftCenter.Views
{
	[SceneResource("external/features/gift_center/gift_center", "gc2_inbox_gift_placeholder.object")]
	public partial class InboxGiftItemView : UiControl, IInboxGiftItemView {
		/// <summary>
		/// Both events start with empty handlers, so OnAcceptClicked can invoke them without
		/// checking for null.
		/// </summary>
		public event Action Update = () => { };
		public event Action<IInboxGiftItemView, GiftedItemMessageDto[]> Accept = (a, b) => { };

		private readonly IRemoteResourceLoader _remoteResourceLoader;
		private readonly IUserAvatarViewFactory _avatarViewFactory;
		private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;
		private readonly ICommonSounds _sounds;
		private readonly ICommonFonts _fonts;

		private IUserAvatarView _avatarView;
		private GiftedItemStatus _status;
		private GiftedItemMessageDto[] _messages;
		/// <summary>
		/// These two flags make the multiplier animation one-shot: enabled is set by
		/// SetClaimCreditsView, and played is set the first time the animation runs.
		/// </summary>
		private bool _trsAnimationPlayed;
		private bool _trsAnimationEnabled;

		public InboxGiftItemView(ContainerNode rootNode, IHierarchicContentManager contentManager,
			IRemoteResourceLoader remoteResourceLoader,
			IUserAvatarViewFactory avatarViewFactory,
			IOneRewardTierViewFactory oneRewardTierViewFactory,
			ICommonSounds sounds,
			ICommonFonts fonts)
			: base(rootNode, contentManager) {
			_remoteResourceLoader = remoteResourceLoader;
			_avatarViewFactory = avatarViewFactory;
			_oneRewardTierViewFactory = oneRewardTierViewFactory;
			_sounds = sounds;
			_fonts = fonts;
		}

		public Size GiftItemSize => _mc_placeholder.BoundingRect.Size();

		public bool IsCollectionItemVisible { set => _collection_item.Hidden = !value; }

		/// <summary>
		/// For Ready, the supplied view is added and its Content is laid out. For RequiresUpdate, a
		/// new remote resource node is created in its place. Any other status adds nothing and
		/// leaves content null, so no layout is done.
		/// </summary>
		public void SetView(GiftedItemStatus status, IContentView giftableItemView) {
			AbstractNode content = null;
			if (status == GiftedItemStatus.Ready) {
				content = giftableItemView.Content;
				_mc_placeholder.AddChild(giftableItemView);
			}

			if (status == GiftedItemStatus.RequiresUpdate) {
				var remoteResource = new RemoteResourceNode<RemoteResourceContentView>(Game,
					_remoteResourceLoader, true);
				content = remoteResource;
				_mc_placeholder.AddChild(remoteResource);
			}

			if (content != null) {
				// The content takes the placeholder's bounds and is centred on their midpoint; for
				// a placeholder spanning (0,0) to (200,100), its position becomes (100,50).
				content.BoundingRect = _mc_placeholder.BoundingRect;
				content.TransformModel.Position = _mc_placeholder.BoundingRect.GetMidpoint();
			}
		}

		public void SetBlueAppearance() {
			Static_content_Blue();
			Text_states_Blue();

		}

		public void SetGoldAppearance() {
			Static_content_Gold();
			Text_states_Gold();

		}

		public void ItemPlaceholderToPuzzleState() {
			Collection_item_Puzzle();
		}

		public void SetupAvatarView() {
			var senderAvatarPlaceholder = _imageLoader_senderImage_mc_placeholder;
			// The avatar is sized to the sender placeholder; SetAvatar dereferences _avatarView,
			// so it must be called after this method.
			_avatarView = _avatarViewFactory.Create(senderAvatarPlaceholder.BoundingRect.Size());
			senderAvatarPlaceholder.AddChild(_avatarView);
		}

		public void SetFont(string fontName) {
			// Only the button's CTA text changes font. The node is deinitialized before FontName
			// changes and initialized again afterwards.
			_tf_cta.Deinitialize();
			_tf_cta.FontName = fontName;
			_tf_cta.Initialize();
		}

		public void SetupManualCountdown(DateTime zeroTime) {
			_timeCounter_expiration.Hidden = false;
			// The manual countdown replaces tf_time. Each Updated tick writes the remaining time
			// into tf_manual_time, and Stopped writes "Expired".
			_tf_time.Hidden = true;
			var countdown = new Countdown(_timeCounter_expiration.FramePulse, 300f, 1000f);
			countdown.Updated += t => {
				_tf_manual_time.ChangeText(t.ToCountdown());
			};
			countdown.Stopped += t => {
				_tf_manual_time.ChangeText("Expired");
			};
			countdown.Start(zeroTime);
			// The countdown is handed to the timer node through AddOwnership rather than kept in a
			// field of this view.
			_timeCounter_expiration.AddOwnership(countdown);
		}

		public void EnableButtonCustomBehavior() {
			// Every call adds another subscription, so calling it twice would run OnAcceptClicked
			// twice per tap.
			_button_Accept.Clicked += OnAcceptClicked;
		}

		public void DisableButtonAccept() {
			_button_Accept.ToState("dis");
		}

		/// <summary>
		/// The initial amount is always written, and the button always ends in the "mult" state.
		/// The final amount and the multiplier icon are optional: if FinalCreditsAmount is 0 or
		/// less, _trsAnimationEnabled stays false and PlayMultiplierAnimation does nothing.
		/// </summary>
		public void SetClaimCreditsView(InboxGiftItemViewAppearanceParameters appearanceParameters) {
			_amount_txt.SetText(appearanceParameters.InitialCreditsAmount.ToCommaSeparatedString());
			if (appearanceParameters.HasOtherRewards) {
				Other_txt_states_Show();
			} else {
				Other_txt_states_Hide();
			}

			if (appearanceParameters.FinalCreditsAmount > 0) {
				_trsAnimationEnabled = true;
				_new_amount_txt.SetText(appearanceParameters.FinalCreditsAmount.ToCommaSeparatedString());
			}

			if (!string.IsNullOrWhiteSpace(appearanceParameters.MultiplierText)) {
				_tf_value.SetText(appearanceParameters.MultiplierText);
				var iconView = _oneRewardTierViewFactory.CreateIconView();
				// Each call with non-blank MultiplierText adds another icon view to _trs_icon_ph.
				_trs_icon_ph.AddWithScaling(iconView);
			}

			Btn_states_Mult();
		}

		public void SetClaimChefPointsView(int points) {
			_chef_point_txt.SetText(points.ToCommaSeparatedString());
			Btn_states_ChefPoints();
		}

		public void PlayMultiplierAnimation() {
			// The switch starts only if a positive final amount was set and it has not played yet;
			// later calls are no-ops.
			if (_trsAnimationEnabled && !_trsAnimationPlayed) {
				_trsAnimationPlayed = true;
				Btn_states_MultSwitchStart();
			}
		}

		public void SetAvatar(UserAvatarViewModel avatarModel) {
			_avatarView.ViewModel = avatarModel;
		}

		public void SetData(GiftedItemStatus status, GiftableItem giftableItem,
			GiftedItemMessageDto[] messages) {
			// The status and messages are kept for OnAcceptClicked. The title becomes the button
			// text, and the message becomes the multiline body text.
			_status = status;
			_messages = messages;

			_tf_cta.SetText(giftableItem.Title);
			_tf_text.SetText(giftableItem.Message);
		}

		private void OnAcceptClicked() {
			// The button sound plays in both branches. A RequiresUpdate gift raises Update and
			// never raises Accept. Every other status raises Accept with this view and the
			// messages stored by SetData.
			_sounds.PlayButtonSound();
			if (_status == GiftedItemStatus.RequiresUpdate) {
				Update.Invoke();
				return;
			}

			Accept.Invoke(this, _messages);
		}
	}
}
