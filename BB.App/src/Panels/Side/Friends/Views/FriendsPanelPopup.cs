/*
 * Runs the friends side panel. It has a header with friend and online counts, a scroll page of
 * friends, and an info banner for one selected friend with a card, name, status text, and
 * inventory and join buttons. Assigning Friend toggles the banner: a new friend opens it, the same
 * friend (matched by SocialNetworkUserId) closes it, and an empty slot is ignored. Button presses
 * are re-raised as events, and the inventory and join events pass the selected friend's view
 * model. The selected friend is kept in _friend, which is set when the banner opens and cleared
 * when it closes.
 */
using System;
using BB.Assets;
using BB.App.Panels.Side.Friends.Models;
using BB.Controllers;
using BB.MonosyneExt;
using BB.ScreenTracking;
using BB.UI;
using BB.UI.Controls;
using BB.UI.ShowingBehavior;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.App.Panels.Side.Friends.Views
{
	[SceneResource("builtin/hud/friends", "friends_bar@.object")]
	[ScreenTracking("FriendsPanel")]
	public class FriendsPanelPopup : Popup<FriendsPanelPopupResult>, IFriendsPanelPopup, IMovableNode
	{
		/// <summary>
		/// Fixed English texts for the header and for the banner's status line; the Format ones
		/// take a city name or an online count.
		/// </summary>
		private const string InLobby = "In Lobby";
		private const string Offline = "Offline";
		private const string CannotJoinFormat = "Cannot be joined in {0}";
		private const string MyFriendsText = "My Friends";
		private const string FriendText = "Friend";
		private const string InFormat = "In {0}";
		private const string FriendsOnlineFormat = "({0} Online)";

		private readonly IFriendsPageView _friendsPageView;
		private readonly IFriendTemplateView _friendTemplateView;
		private readonly HiddenInventoryTooltip _tooltip;
		/// <summary>
		/// The friend shown in the banner; it is null after HideInfoPanel, and the Friend setter
		/// compares against it to decide whether to toggle.
		/// </summary>
		private FriendData _friend;

		private ProgressBarNode _progress;
		private ControlNode _friends_asset;
		private BitmapTextNode _text_friends;
		private BitmapTextNode _text_online;
		private ButtonNode _invite_btn;
		private ContainerNode _container_placeholder;
		private ControlNode _friend_info_banner;
		private ButtonNode _btn_facebook;
		private ButtonNode _back_btn;
		private TtfTextNode _txt_name;
		private TtfTextNode _txt_surname;
		private MultilineTtfTextNode _txt_status;
		private WidgetNode _touch_cont;
		private ContainerNode _template_placeholder;
		private ControlNode _btn_inventory_cont;
		private ButtonNode _btn_join;
		private ContainerNode _banner_placeholder;
		private SoundNode _invite_btn_mc_sfxButtonSound;
		private SoundNode _btn_facebook_mc_sfxButtonSound;
		private SoundNode _back_btn_mc_sfxButtonSound;
		private ButtonNode _btn_open;
		private ButtonNode _btn_lock;
		private SoundNode _mc_sfxButtonSound;
		private SoundNode _btn_open_mc_sfxButtonSound;
		private SoundNode _btn_lock_mc_sfxButtonSound;

		public event Action BackClicked = () => { };
		public event Action InviteClicked = () => { };
		public event Action<FriendViewModel> InventoryClicked = a => { };
		public event Action<FriendViewModel> JoinClicked = a => { };
		public event Action ConnectToFacebookClicked = () => { };

		public FriendsPanelPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
			IUiFactory uiFactory)
			: base(rootNode, contentManager)
		{
			// This tooltip is shown over the lock button, which is the state the inventory button
			// takes for private friends.
			_tooltip = uiFactory.Create<HiddenInventoryTooltip>(registerToInputBlocker: true);

			_friendTemplateView = uiFactory.Create<IFriendTemplateView>(registerToInputBlocker: true);
			_template_placeholder.AddChild(_friendTemplateView);
			// Tapping the friend card inside the banner closes the banner.
			_friendTemplateView.Clicked += HideInfoPanel;

			_friendsPageView = uiFactory.Create<IFriendsPageView>(registerToInputBlocker: true);
			_container_placeholder.AddChild(_friendsPageView);
			_touch_cont.TouchEvent += (_, e) => e.Accept();
			// Sets the header texts to "My Friends" and "(0 Online)" until real counts arrive.
			FriendsTotal = 0;
			FriendsOnline = 0;

			_back_btn.Clicked += () => BackClicked();
			_invite_btn.Clicked += () => InviteClicked();
			// Inventory and join read _friend when the click happens, so they pass whichever
			// friend the banner currently shows.
			_btn_open.Clicked += () => InventoryClicked(_friend.ViewModel);
			_btn_lock.EventOccured += BtnLockOnEventOccurred;
			_btn_join.Clicked += () => JoinClicked(_friend.ViewModel);
			_btn_facebook.Clicked += () => ConnectToFacebookClicked();
		}

		public IFriendsPageView PageView => _friendsPageView;

		public int FriendsTotal
		{
			// Zero shows "My Friends". Otherwise the text is the count as formatted by
			// ToCommaSeparatedString, then a space, then Humanizer.ToQuantity of the count and
			// "Friend".
			set =>
				_text_friends.SetText(value == 0
					? MyFriendsText
					: $"{value.ToCommaSeparatedString()} {Humanizer.ToQuantity(value, FriendText)}");
		}

		public int FriendsOnline
		{
			set => _text_online.SetText(string.Format(FriendsOnlineFormat, value.ToCommaSeparatedString()));
		}

		public FriendData Friend
		{
			set
			{
				// Empty grid cells carry no view model, so selecting one changes nothing.
				if (value.IsEmpty)
				{
					return;
				}

				// Selecting the friend already shown closes the banner; selecting a different
				// friend refills the banner through ShowInfoPanel.
				if (_friend != null && _friend.ViewModel.SocialNetworkUserId == value.ViewModel.SocialNetworkUserId)
				{
					HideInfoPanel();
				}
				else
				{
					ShowInfoPanel(value);
				}
			}
		}

		public IFriendsPanelPopup WithFriends(bool showFriends)
		{
			// True puts the header asset in its "friend" state and false in its "gest" state; it
			// returns this so calls can be chained.
			if (showFriends)
			{
				Friends_asset_Friend();
			}
			else
			{
				Friends_asset_Gest();
			}

			return this;
		}

		public Vector2D Position
		{
			// Only the X coordinate is used, as the progress bar's value; Y is ignored.
			set => _progress.Numeric.Value = value.X;
		}

		/// <summary>
		/// Hiding the panel also closes the banner and clears _friend, so selecting the same friend
		/// after reopening shows that friend instead of toggling the banner off.
		/// </summary>
		protected override void OnHiding() => HideInfoPanel();

		protected override void OnDispose()
		{
			// Child views are removed from their placeholders before they are disposed.
			_tooltip.Dispose();
			_container_placeholder.RemoveChild(_friendsPageView);
			_friendsPageView.Dispose();
			_template_placeholder.RemoveChild(_friendTemplateView);
			_friendTemplateView.Dispose();
		}

		private void BtnLockOnEventOccurred(ContainerNode containerNode, Monosyne.Events.Event @event)
		{
			// Only a touch released inside the lock button shows the tooltip, placed at the
			// release point relative to Content.
			if (@event is Monosyne.Events.UpEvent upEvent && _btn_lock.IsInPoint(upEvent.UpTouch.Location))
			{
				_tooltip.ShowInWorldPosition(Content, upEvent.UpTouch.Location);
			}
		}

		private void ShowInfoPanel(FriendData friend)
		{
			_friend = friend;
			Friend_info_banner_Show();
			_friendTemplateView.SetData(_friend);
			_txt_name.SetText(_friend.ViewModel.UserName);
			_txt_surname.SetText(_friend.ViewModel.UserLastName);
			_txt_status.SetText(_friend.ViewModel.IsOnline ? InLobby : Offline);
			// Private friends get the locked inventory button, whose release shows the tooltip;
			// all other friends get the open one.
			if (_friend.ViewModel.Privacy == BB.Features.User.Models.Privacy.Private)
			{
				Btn_inventory_cont_Lock();
			}
			else
			{
				Btn_inventory_cont_Open();
			}

			var cityName = _friend.ViewModel.CityName;
			// The join state and status text depend on IsJoinable,
			// IsFriendCityUnlockedForCurrentUser, IsCityAvailable, IsCityLockedByLevel and
			// IsOnline, and each branch below sets the status text again.
			if (_friend.ViewModel.IsJoinable)
			{
				if (_friend.ViewModel.IsFriendCityUnlockedForCurrentUser)
				{
					Btn_join_Up();
					_txt_status.SetText(string.Format(InFormat, cityName));
					// Joinable but the city is unavailable: "disabled_join" is sent after "up".
					// For example, CityName "Paris" gives the status "In Paris" with a disabled
					// join button.
					if (!_friend.ViewModel.IsCityAvailable)
					{
						Btn_join_DisabledJoin();
					}
				}
				else
				{
					Btn_join_LockedJoin();
					// A level lock still names the city ("In {0}"); any other lock gives the
					// cannot-join message.
					_txt_status.SetText(_friend.ViewModel.IsCityLockedByLevel
						? string.Format(InFormat, cityName)
						: GetCannotBeJoinMessageForCity(cityName));
				}
			}
			else
			{
				// Not joinable: a level lock shows the locked join button, and anything else shows
				// the disabled one.
				if (_friend.ViewModel.IsCityLockedByLevel)
				{
					Btn_join_LockedJoin();
				}
				else
				{
					Btn_join_DisabledJoin();
				}

				// Offline friends show "Offline"; online ones show the cannot-join text, so an
				// empty CityName gives "In Lobby".
				_txt_status.SetText(_friend.ViewModel.IsOnline
					? GetCannotBeJoinMessageForCity(cityName)
					: Offline);
			}
		}

		private static string GetCannotBeJoinMessageForCity(string cityName)
		{
			// A null or empty name gives "In Lobby"; "Paris" gives "Cannot be joined in Paris".
			return string.IsNullOrEmpty(cityName)
				? InLobby
				: string.Format(CannotJoinFormat, cityName);
		}

		private void HideInfoPanel()
		{
			// Clearing _friend makes the next Friend assignment open the banner for any friend,
			// even the one just shown.
			_friend = null;
			Friend_info_banner_Default();
			// The private-inventory tooltip is hidden too, so it does not stay up after the banner
			// closes.
			_tooltip.Hide();
		}

		private void Friends_asset_Friend() => _friends_asset.StateMachine.SendEvent("friend");

		private void Friends_asset_Gest() => _friends_asset.StateMachine.SendEvent("gest");

		private void Friend_info_banner_Default() => _friend_info_banner.StateMachine.SendEvent("default");

		private void Friend_info_banner_Show() => _friend_info_banner.StateMachine.SendEvent("show");

		private void Btn_inventory_cont_Open() => _btn_inventory_cont.StateMachine.SendEvent("open");

		private void Btn_inventory_cont_Lock() => _btn_inventory_cont.StateMachine.SendEvent("lock");

		private void Btn_join_DisabledJoin() => _btn_join.StateMachine.SendEvent("disabled_join");

		private void Btn_join_Up() => _btn_join.StateMachine.SendEvent("up");

		private void Btn_join_LockedJoin() => _btn_join.StateMachine.SendEvent("locked_join");

		protected override void InitializeComponents()
		{
			// Each node is found under its parent, so the several "mc_sfxButtonSound" ids resolve
			// to separate sound nodes, one per button.
			_progress = _rootNode.FindById<ProgressBarNode>("progress");
			_friends_asset = _progress.FindById<ControlNode>("friends_asset");
			_text_friends = _friends_asset.FindById<BitmapTextNode>("text_friends");
			_text_online = _friends_asset.FindById<BitmapTextNode>("text_online");
			_invite_btn = _friends_asset.FindById<ButtonNode>("invite_btn");
			_container_placeholder = _friends_asset.FindById<ContainerNode>("container_placeholder");
			_friend_info_banner = _friends_asset.FindById<ControlNode>("friend_info_banner");
			_btn_facebook = _friends_asset.FindById<ButtonNode>("btn_facebook");
			_back_btn = _friends_asset.FindById<ButtonNode>("back_btn");
			_txt_name = _friend_info_banner.FindById<TtfTextNode>("txt_name");
			_txt_surname = _friend_info_banner.FindById<TtfTextNode>("txt_surname");
			_txt_status = _friend_info_banner.FindById<MultilineTtfTextNode>("txt_status");
			_touch_cont = _friend_info_banner.FindById<WidgetNode>("touch_cont");
			_template_placeholder = _friend_info_banner.FindById<ContainerNode>("template_placeholder");
			_btn_inventory_cont = _friend_info_banner.FindById<ControlNode>("btn_inventory_cont");
			_btn_join = _friend_info_banner.FindById<ButtonNode>("btn_join");
			_banner_placeholder = _friend_info_banner.FindById<ContainerNode>("banner_placeholder");
			_invite_btn_mc_sfxButtonSound = _invite_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_btn_facebook_mc_sfxButtonSound = _btn_facebook.FindById<SoundNode>("mc_sfxButtonSound");
			_back_btn_mc_sfxButtonSound = _back_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_btn_open = _btn_inventory_cont.FindById<ButtonNode>("btn_open");
			_btn_lock = _btn_inventory_cont.FindById<ButtonNode>("btn_lock");
			_mc_sfxButtonSound = _btn_join.FindById<SoundNode>("mc_sfxButtonSound");
			_btn_open_mc_sfxButtonSound = _btn_open.FindById<SoundNode>("mc_sfxButtonSound");
			_btn_lock_mc_sfxButtonSound = _btn_lock.FindById<SoundNode>("mc_sfxButtonSound");
			base.InitializeComponents();
		}
	}
}
