/*
 * Drives the gift-center inbox screen. Its header shows recent senders' avatars, fills any empty
 * slots with random character sprites and writes a description line. Below it, a scroll area lists
 * gift items followed by one inbox content view. Callers add items with AddInboxItem, which only
 * adds up their heights. UpdateLayout then sizes the scroll content and runs a visibility pass on
 * the next frame pulse; after that, every scroll re-checks which items overlap the viewport.
 * UpdateLayout, RemoveItem and scrolling all read _inboxContentView, so SetContentView is expected
 * to run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Views.Banner;
using BB.Features.Overlays.Views;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Utils.Extensions;
using PackageAttributes;

namespace BB.Features.GiftCenter.Views
{
	[SceneResource("external/features/gift_center/gift_center", "inbox.object")]
	public class InboxView : UiControl, IInboxView
	{
		private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
		/// <summary>
		/// One avatar view per recent-sender slot, index-aligned with _avatarCharacters; ShowRecent
		/// leaves each slot showing either the avatar or the character sprite.
		/// </summary>
		private readonly IUserAvatarView[] _avatars;
		private readonly SpriteReferenceNode[] _avatarCharacters;
		/// <summary>
		/// Vertical gap taken from the height of the scene's inbox_spacing node; used as layout
		/// spacing and added once per item to height totals.
		/// </summary>
		private readonly int _spacing;
		private readonly ScrollAreaNode _scroll;
		private readonly VerticalLayoutGroupNode _contentLayoutNode;
		private readonly VerticalLayoutGroupNode _itemsLayoutGroupNode;
		/// <summary>
		/// Lets RemoveItem find the layout node that wraps a given item.
		/// </summary>
		private readonly Dictionary<IContentView, BoundsLayoutElementNode> _contentMapping;
		/// <summary>
		/// Drawn above the content (DrawOrder 1) and resized with the content, so when LockContent
		/// shows it, it covers the whole scroll content.
		/// </summary>
		private readonly BlockPointerEventsNode _lockNode;
		/// <summary>
		/// Second child of _contentLayoutNode, so the inbox content view sits below the items list.
		/// </summary>
		private readonly BoundsLayoutElementNode _contentViewLayoutElement;
		private readonly IUiFactory _uiFactory;
		private readonly Config _config;
		private readonly Monosyne.Sprite.SpriteFrameSheet[] _characters;

		private IInboxContentView _inboxContentView;
		/// <summary>
		/// Last world position of the content view; a move of more than one unit hides its tooltip.
		/// </summary>
		private Vector2D _oldPosition;
		/// <summary>
		/// Item heights plus one spacing per item; three items of height 100 with spacing 10 give
		/// 330. Only RemoveAllInboxItems resets it.
		/// </summary>
		private int _itemsLayoutHeight;

		/// <summary>
		/// Stays null until WithTrsBannerForClaimGifts creates it; IsTrsBannerAvailable checks
		/// this.
		/// </summary>
		private IGiftCenterBanner? _banner;

		#region Nodes

		/// <summary>
		/// InitializeComponents fills these by scene id; the constructor already uses them right
		/// after the base call.
		/// </summary>
		private ControlNode _inbox_bg;
		private ControlNode _header_states;
		private ControlNode _inbox_list_ph;
		private ControlNode _inbox_spacing;
		private ControlNode _spinner_ph;
		private ControlNode _banner_ph;
		private ContainerNode _scroll_bar_bg;
		private ContainerNode _scroll_bar_container;
		private ButtonNode _send_request_btn;
		private RenderTargetNode _avatars_rt;
		private TtfTextNode _dynamic_txt;
		private ButtonNode _connect_btn;
		private MultilineTtfTextNode _connect_txt;
		private SpriteScrollBarNode _scroll_bar;
		private ContainerNode _user_0;
		private ContainerNode _user_1;
		private ContainerNode _user_2;
		private ContainerNode _user_3;
		private ContainerNode _user_4;
		private ContainerNode _user_5;
		private ContainerNode _user_6;
		private ContainerNode _user_7;
		private MultilineBitmapTextNode _send_request_btn_btn_txt;
		private IReadOnlyCollection<BitmapTextNode> _connect_btn_btn_txt;
		private SoundNode _send_request_btn_mc_sfxButtonSound;
		private SoundNode _connect_btn_mc_sfxButtonSound;
		private ContainerNode _user_0_user_photo_placeholder;
		private ContainerNode _user_1_user_photo_placeholder;
		private ContainerNode _user_2_user_photo_placeholder;
		private ContainerNode _user_3_user_photo_placeholder;
		private ContainerNode _user_4_user_photo_placeholder;
		private ContainerNode _user_5_user_photo_placeholder;
		private ContainerNode _user_6_user_photo_placeholder;
		private ContainerNode _user_7_user_photo_placeholder;
		#endregion

		#region Credits Banner
		public bool IsTrsBannerAvailable => _banner != null;
		/// <summary>
		/// A setter with no getter that does nothing without a banner; a positive hour count is
		/// passed on and shows the banner, while zero or negative hides it.
		/// </summary>
		public int TrsCreditsHours
		{
			set
			{
				if (IsTrsBannerAvailable == false)
					return;
				if (value > 0)
				{
					_banner.TrsCreditsHours = value;
					_banner.Content.Hidden = false;
				}
				else _banner.Content.Hidden = true;
			}
		}
		public void WithTrsBannerForClaimGifts() => InitializeTrsBanner();
		#endregion

		#region WithXXX methods

		public void WithSocialLoginButton() => Header_states_ConnectFb();

		public void WithSendGiftButton() => Header_states_SendGifts();

		public void WithSendAndRequestGiftButton() => Header_states_Users();

		/// <summary>
		/// Sends connect_fb first and non_social_view second to the header state machine.
		/// </summary>
		public void WithNonSocialFeaturesView()
		{
			WithSocialLoginButton();
			Header_states_NonSocialView();
		}
		#endregion

		#region Events

		/// <summary>
		/// Starting with empty delegates lets the click handlers invoke these without a null check.
		/// </summary>
		public event Action ToSendRequestTab = delegate {};
		public event Action LoginClicked = delegate {};
		public event Action BannerClicked = delegate {};
		#endregion

		public AnimationLayer AnimationLayer { get; private set; }

		public InboxView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory,
			IUserAvatarViewModelFactory avatarViewModelFactory, IUserAvatarViewFactory avatarViewFactory)
			: base(rootNode, contentManager)
		{
			_contentMapping = new Dictionary<IContentView, BoundsLayoutElementNode>();
			_uiFactory = uiFactory;
			_avatarViewModelFactory = avatarViewModelFactory;
			// MaxRecentSendersCount from this config sets the size of both avatar arrays and the
			// number of user_N slots looked up below.
			_config = LoadConfig<Config>("inbox");

			// The spinner stays hidden until Loading shows it; the list stays hidden until
			// ShowGifts or Loading(false).
			var spinner = uiFactory.Create<ILoadingView>(true);
			_spinner_ph.AddChild(spinner);
			spinner.AsSpinner();
			_spinner_ph.Hidden = true;
			_inbox_list_ph.Hidden = true;
			var characters = uiFactory.Create<Characters>(true);
			AddOwnership(characters);
			_characters = characters.Avatars;
			_avatars = new IUserAvatarView[_config.MaxRecentSendersCount];
			_avatarCharacters = new SpriteReferenceNode[_config.MaxRecentSendersCount];
			for (var i = 0; i < _config.MaxRecentSendersCount; i++)
			{
				// Slot ids are built from the index, user_0 up to user_{count-1}.
				var placeholder = rootNode.FindById($"user_{i}");
				(_avatars[i], _avatarCharacters[i]) = PreparePlaceholder(placeholder.FindByIdAndVerify<ContainerNode>("user_photo_placeholder"), avatarViewFactory);
			}

			// Stays empty until ShowRecent writes a description.
			_dynamic_txt.SetText(String.Empty);

			_send_request_btn.Clicked += () => ToSendRequestTab();
			_connect_btn.Clicked += () => LoginClicked();
			_spacing = _inbox_spacing.BoundingRect.Height;
			// Keeps the scroll bar's existing hide behavior and adds one that switches inbox_bg
			// between its scroll and default states.
			_scroll_bar.HideBehavior = new CompositeScrollBarHideBehavior(_scroll_bar.HideBehavior, 
				new ActionScrollBarHideBehavior(Inbox_bg_Scroll, Inbox_bg_Default));
			// The scroll area takes the list placeholder's rectangle, and its viewport and touch
			// area match it.
			_scroll = new ScrollAreaNode(Game, Size.Empty) { BoundingRect = _inbox_list_ph.BoundingRect };
			_scroll.ViewportSize = _scroll.BoundingRect.Size();
			_scroll.TouchableArea = _scroll.BoundingRect;
			_scroll.VerticalBar = _scroll_bar;
			// The virtual content height starts equal to the viewport height until content sizes
			// are set.
			_scroll.VerticalBar.NumericBar.SetVirtualContentParameters(_scroll.VerticalBar.NumericBar.MinDefaultVirtualPageSize, _scroll.BoundingRect.Height);
			// Tree: wrapper holds _contentLayoutNode (items element, then content-view element)
			// and _lockNode on top.
			_contentLayoutNode = new VerticalLayoutGroupNode(Game);
			_contentLayoutNode.LinearLayoutGroup.VerticalSpacing = _spacing;
			_itemsLayoutGroupNode = new VerticalLayoutGroupNode(Game);
			_itemsLayoutGroupNode.LinearLayoutGroup.VerticalSpacing = _spacing;
			var itemsLayoutNode = new BoundsLayoutElementNode(Game) { Id = "inboxItemsLayoutLayoutElementNode" };
			itemsLayoutNode.SetContentAsChild(_itemsLayoutGroupNode);
			_contentLayoutNode.AddLayoutElementAsChild(itemsLayoutNode);
			_contentLayoutNode.Id = "_contentLayoutNode";
			_contentViewLayoutElement = new BoundsLayoutElementNode(Game) { Id = "_contentViewLayoutElement" };
			_contentLayoutNode.AddLayoutElementAsChild(_contentViewLayoutElement);
			var wrapper = new ContainerNode(Game, 2);
			wrapper.AddChild(_contentLayoutNode);
			_contentLayoutNode.DrawOrder = 0;
			_lockNode = new BlockPointerEventsNode(Game) {DrawOrder = 1, Hidden = true};
			wrapper.AddChild(_lockNode);
			_scroll.AddContent(wrapper);
			_inbox_list_ph.AddChild(_scroll);
			// Every scroll re-checks which items overlap the viewport.
			_scroll.Scroll += _ => UpdateItemsVisibility();
		}

		public void SetContentView(IInboxContentView inboxContentView)
		{
			_inboxContentView = inboxContentView;
			_contentViewLayoutElement.SetContentAsChild(inboxContentView.Content);
			_contentViewLayoutElement.AddOwnership(_inboxContentView);
			// Content height starts as just the content view's height; UpdateLayout adds the
			// items' height later.
			SetScrollContentSize(new(_scroll.BoundingRect.Width, inboxContentView.Content.BoundingRect.Height));
		}

		public void RemoveAllInboxItems()
		{
			_itemsLayoutGroupNode.RemoveAllChildren();
			_contentMapping.Clear();
			_itemsLayoutHeight = 0;
		}

		/// <summary>
		/// Call UpdateLayout after a batch of additions; this method only adds up heights and
		/// appends nodes.
		/// </summary>
		public void AddInboxItem(IContentView item, Action<GameComponent> parentVisibilityChanged = null)
		{
			_itemsLayoutHeight += item.Content.BoundingRect.Height;
			_itemsLayoutHeight += _spacing;
			var layoutNode = new BoundsLayoutElementNode(Game)
			{
				BoundingRect = item.Content.BoundingRect,
				Visible = false
			};
			layoutNode.AddOwnership(item);
			layoutNode.SetContentAsChild(item.Content);

			// The callback fires when the wrapping node's visibility flips as the item scrolls in
			// or out of view.
			if (parentVisibilityChanged != null)
				layoutNode.VisibleChanged += parentVisibilityChanged;

			_itemsLayoutGroupNode.AddLayoutElementAsChild(layoutNode);

			// If the same item is added twice, the new node replaces the old mapping entry, while
			// the height is counted again and a second node is appended.
			_contentMapping[item] = layoutNode;
		}

		public void UpdateLayout()
		{
			var layoutHeight = _itemsLayoutHeight;

			// Drops the trailing spacing: a total of 330 with spacing 10 gives a group height of
			// 320.
			_itemsLayoutGroupNode.BoundingRect = new Rectangle(0, 0, 0, layoutHeight - _spacing);
			var recentSendersHeight = _inboxContentView.Content.BoundingRect.Height;
			// Content height is items plus content view; 330 plus a content view of 200 gives 530.
			SetScrollContentSize(new(_scroll.BoundingRect.Width, layoutHeight + recentSendersHeight));
			var maxOffsetY = _scroll.ContentSize.Height;
			// Clamps the offset to the new content height when it lies beyond it, for example
			// after items were cleared.
			if (_scroll.ContentOffset.Y > maxOffsetY)
			{
				_scroll.ContentOffset = new(0f, maxOffsetY);
			}
			
			_contentLayoutNode.UpdateLayout();
			_itemsLayoutGroupNode.UpdateLayout();

			// Visibility is computed on the next frame pulse, once the updated layout has set
			// world positions; the handler then unsubscribes itself.
			_scroll.FramePulse.FramePulsate += FirstScrollUpdate;
		}

		private void FirstScrollUpdate(float f)
		{
			_scroll.FramePulse.FramePulsate -= FirstScrollUpdate;
			UpdateItemsVisibility();
		}


		public void RemoveItem(IContentView item)
		{
			// Items that were never added are ignored.
			if (_contentMapping.TryGetValue(item, out var node))
			{
				_itemsLayoutGroupNode.RemoveChild(node);
				_contentMapping.Remove(item);
				// Shrinks the group and the scroll content by item height plus spacing; removing a
				// 100-high item with spacing 10 takes content from 530 to 420.
				var heightDiff = node.BoundingRect.Height + _spacing;
				var layoutHeight = _itemsLayoutGroupNode.BoundingRect.Height - heightDiff;
				_itemsLayoutGroupNode.BoundingRect = new Rectangle(0, 0, node.BoundingRect.Width, layoutHeight);
				SetScrollContentSize(new(_scroll.BoundingRect.Width, _scroll.ContentSize.Height - heightDiff));
				_contentLayoutNode.UpdateLayout();
				_itemsLayoutGroupNode.UpdateLayout();
				UpdateItemsVisibility();
			}
		}

		#region ShowXXX methods

		public void ShowGifts() => _inbox_list_ph.Hidden = false;

		/// <summary>
		/// Fills slots in order: mitzy first if present, then users up to the cap, then distinct
		/// random characters. With cap 8, mitzy and 3 users: slot 0 is mitzy, availableSenders
		/// becomes 4, slots 1 to 3 take users 0 to 2, and slots 4 to 7 get characters.
		/// </summary>
		public void ShowRecent(RecentSendersDto recentSenders)
		{
			if (_config.MaxRecentSendersCount <= 0)
				return;

			var users = recentSenders.users;
			var availableSenders = users.Length;
			var presentIndex = 0;

			if (recentSenders.mitzy != null)
			{
				SetupRecentSender(presentIndex++, recentSenders.mitzy);
				++availableSenders;
			}


			availableSenders = Math.Min(availableSenders, _config.MaxRecentSendersCount);
			var senderIndex = 0;
			while (presentIndex < availableSenders)
			{
				SetupRecentSender(presentIndex++, users[senderIndex++]);
			}

			if (presentIndex < _config.MaxRecentSendersCount)
			{
				// A working copy lets each pick be removed, so characters don't repeat within one
				// call; it needs at least as many sheets as empty slots.
				var availableChars = new List<Monosyne.Sprite.SpriteFrameSheet>(_characters);
				while (presentIndex < _config.MaxRecentSendersCount)
					SetupRandomCharacter(presentIndex++, availableChars);
			}

			var description = ResolveDescription(recentSenders);
			_dynamic_txt.SetText(description);
		}

		/// <summary>
		/// Picks a description index. A full set of users uses the server's randomStatus, fewer
		/// uses NotEnoughFriends, and none uses NoFriends. Any index at or past the array's end
		/// falls back to the default; for example, randomStatus 5 with four descriptions uses
		/// DefaultDescriptionIndex.
		/// </summary>
		private string ResolveDescription(RecentSendersDto recentSenders)
		{
			var users = recentSenders.users;
			var firstSenderName = users.Length > 0 ? users[0].userName : String.Empty;
			int descriptionsType;
			if (users.Length >= _config.MaxRecentSendersCount)
				descriptionsType = recentSenders.randomStatus;
			else if (users.Length > 0)
				descriptionsType = _config.NotEnoughFriendsDescriptionIndex;
			else
				descriptionsType = _config.NoFriendsDescriptionIndex;
			if (descriptionsType >= _config.Descriptions.Length)
				descriptionsType = _config.DefaultDescriptionIndex;
			// Each description is a format string whose {0} receives the first user's name, or an
			// empty string when there are no users.
			return string.Format(_config.Descriptions[descriptionsType], firstSenderName);
		}

		private void SetupRecentSender(int avatarIndex, RecentSenderDto recentSender)
		{
			var avatarModel = UserAvatarConverter.ToModel(recentSender.avatar);
			_avatars[avatarIndex].ViewModel = _avatarViewModelFactory.Create(avatarModel);
			_avatars[avatarIndex].Content.Hidden = false;
			// Hides the slot's character sprite so only the avatar shows.
			_avatarCharacters[avatarIndex].Hidden = true;
		}

		/// <summary>
		/// Shows the spinner and blocks both buttons and scrolling; disposing the result undoes
		/// those, but it leaves the list hidden if hideGifts was true.
		/// </summary>
		public IDisposable Loading(bool hideGifts)
		{
			_spinner_ph.Hidden = false;
			_inbox_list_ph.Hidden = hideGifts;
			_send_request_btn.BlockEvents = true;
			_connect_btn.BlockEvents = true;
			_scroll.BlockEvents = true;
			return new DisposableSource(() =>
			{
				_send_request_btn.BlockEvents = false;
				_connect_btn.BlockEvents = false;
				_scroll.BlockEvents = false;
				_spinner_ph.Hidden = true;
			});
		}
		#endregion

		private void InitializeTrsBanner()
		{
			_banner = _uiFactory.Create<IGiftCenterBanner>(true);
			_banner_ph.AddChild(_banner);
			_banner.Clicked += () => BannerClicked.Invoke();
			_banner.Content.Hidden = true;
		}
		
		/// <summary>
		/// Keeps the lock node the same size as the scroll content so it covers all of it.
		/// </summary>
		private void SetScrollContentSize(Size size)
		{
			_scroll.ContentSize = size;
			_lockNode.BoundingRect = new(size);
		}

		private void UpdateItemsVisibility()
		{
			// Uses each layout child's current world position, so layout must already be updated.
			foreach (var node in _itemsLayoutGroupNode.Children)
			{
				node.Visible = ItemInScrollViewport(node, node.CalculateLocalToWorld(Vector2D.Zero));
			}

			var absPos = _inboxContentView.Content.CalculateLocalToWorld(Vector2D.Zero);
			_inboxContentView.Content.Visible = ItemInScrollViewport(_inboxContentView.Content, absPos);
			// When the content view moves more than one unit vertically, its tooltip is hidden.
			if (Math.Abs(absPos.Y - _oldPosition.Y) > 1f)
			{
				_oldPosition = absPos;
				_inboxContentView.HideTooltip();
			}
		}

		/// <summary>
		/// Vertical overlap test in which touching edges count. With scroll top 100 and viewport
		/// 400, an item at y 480 of height 50 is visible, because 530 &gt;= 100 and 480 &lt;= 500.
		/// </summary>
		private bool ItemInScrollViewport(AbstractNode node, Vector2D worldPosition)
		{
			var bottomResult = (worldPosition.Y + node.BoundingRect.Height >=
			                    _scroll.TransformModel.WorldTransform.Position.Y);
			var topResult = (worldPosition.Y <=
			                 (_scroll.TransformModel.WorldTransform.Position.Y + _scroll.ViewportSize.Height));
			return bottomResult && topResult;
		}

		private void SetupRandomCharacter(int avatarIndex, List<Monosyne.Sprite.SpriteFrameSheet> characters)
		{
			// Removes the chosen sheet from the list so later slots in the same call can't reuse
			// it.
			var idx = Game.Random.Next(characters.Count);
			var size = characters[idx];
			characters.RemoveAt(idx);
			_avatarCharacters[avatarIndex].SpriteFrameSheetReference = size;
			_avatarCharacters[avatarIndex].Hidden = false;
			_avatars[avatarIndex].Content.Hidden = true;
		}

		/// <summary>
		/// The avatar view is sized to the placeholder and starts hidden; the character node is
		/// added after it in the same placeholder.
		/// </summary>
		private (IUserAvatarView, SpriteReferenceNode) PreparePlaceholder(ContainerNode placeholder, IUserAvatarViewFactory avatarViewFactory)
		{
			var avatarView = avatarViewFactory.Create(placeholder.BoundingRect.Size());
			avatarView.Content.Hidden = true;
			var charNode = new SpriteReferenceNode(Game);
			placeholder.AddChild(avatarView);
			placeholder.AddChild(charNode);
			return (avatarView, charNode);
		}

		#region State accessors

		/// <summary>
		/// Each accessor sends the named event to the node's state machine; the _Async variants
		/// return the task from SendEventAsync.
		/// </summary>
		private void Inbox_bg_Default()
		{
			_inbox_bg.StateMachine.SendEvent("default");
		}

		private Task Inbox_bg_Default_Async()
		{
			return _inbox_bg.SendEventAsync("default");
		}

		private void Inbox_bg_Scroll()
		{
			_inbox_bg.StateMachine.SendEvent("scroll");
		}

		private Task Inbox_bg_Scroll_Async()
		{
			return _inbox_bg.SendEventAsync("scroll");
		}

		private void Header_states_Users()
		{
			_header_states.StateMachine.SendEvent("users");
		}

		private Task Header_states_Users_Async()
		{
			return _header_states.SendEventAsync("users");
		}

		private void Header_states_ConnectFb()
		{
			_header_states.StateMachine.SendEvent("connect_fb");
		}

		private Task Header_states_ConnectFb_Async()
		{
			return _header_states.SendEventAsync("connect_fb");
		}

		private void Header_states_NonSocialView()
		{
			_header_states.StateMachine.SendEvent("non_social_view");
		}

		private Task Header_states_NonSocialView_Async()
		{
			return _header_states.SendEventAsync("non_social_view");
		}

		private void Header_states_SendGifts()
		{
			_header_states.StateMachine.SendEvent("send_gifts");
		}

		private Task Header_states_SendGifts_Async()
		{
			return _header_states.SendEventAsync("send_gifts");
		}

		private void Send_request_btn_Up()
		{
			_send_request_btn.StateMachine.SendEvent("up");
		}

		private Task Send_request_btn_Up_Async()
		{
			return _send_request_btn.SendEventAsync("up");
		}

		private void Connect_btn_Up()
		{
			_connect_btn.StateMachine.SendEvent("up");
		}

		private Task Connect_btn_Up_Async()
		{
			return _connect_btn.SendEventAsync("up");
		}

		#endregion

		#region Locks

		/// <summary>
		/// Unlike Loading, this blocks pointer input on the content through _lockNode overlay, not
		/// on the scroll area, and shows no spinner.
		/// </summary>
		public void LockContent()
		{
			_send_request_btn.BlockEvents = true;
			_connect_btn.BlockEvents = true;
			_lockNode.Hidden = false;
		}

		public void UnlockContent()
		{
			_send_request_btn.BlockEvents = false;
			_connect_btn.BlockEvents = false;
			_lockNode.Hidden = true;
		}

		#endregion

		public void WithAnimationLayer(AnimationLayer animationLayer)
		{
			AnimationLayer = animationLayer;
		}

		/// <summary>
		/// Resolves child nodes by id under their scene parents, then calls the base implementation
		/// last.
		/// </summary>
		protected override void InitializeComponents()
		{
			_inbox_bg = _rootNode.FindById<ControlNode>("inbox_bg");
			_header_states = _rootNode.FindById<ControlNode>("header_states");
			_inbox_list_ph = _rootNode.FindById<ControlNode>("inbox_list_ph");
			_inbox_spacing = _rootNode.FindById<ControlNode>("inbox_spacing");
			_spinner_ph = _rootNode.FindById<ControlNode>("spinner_ph");
			_banner_ph = _rootNode.FindById<ControlNode>("banner_ph");
			_scroll_bar_bg = _inbox_bg.FindById<ContainerNode>("scroll_bar_bg");
			_scroll_bar_container = _inbox_bg.FindById<ContainerNode>("scroll_bar_container");
			_send_request_btn = _header_states.FindById<ButtonNode>("send_request_btn");
			_avatars_rt = _header_states.FindById<RenderTargetNode>("avatars_rt");
			_dynamic_txt = _header_states.FindById<TtfTextNode>("dynamic_txt");
			_connect_btn = _header_states.FindById<ButtonNode>("connect_btn");
			_connect_txt = _header_states.FindById<MultilineTtfTextNode>("connect_txt");
			_scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
			_user_0 = _avatars_rt.FindById<ContainerNode>("user_0");
			_user_1 = _avatars_rt.FindById<ContainerNode>("user_1");
			_user_2 = _avatars_rt.FindById<ContainerNode>("user_2");
			_user_3 = _avatars_rt.FindById<ContainerNode>("user_3");
			_user_4 = _avatars_rt.FindById<ContainerNode>("user_4");
			_user_5 = _avatars_rt.FindById<ContainerNode>("user_5");
			_user_6 = _avatars_rt.FindById<ContainerNode>("user_6");
			_user_7 = _avatars_rt.FindById<ContainerNode>("user_7");
			_send_request_btn_btn_txt = _send_request_btn.FindById<MultilineBitmapTextNode>("btn_txt");
			_connect_btn_btn_txt = _connect_btn.FindAllById<BitmapTextNode>("btn_txt");
			_send_request_btn_mc_sfxButtonSound = _send_request_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_connect_btn_mc_sfxButtonSound = _connect_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_user_0_user_photo_placeholder = _user_0.FindById<ContainerNode>("user_photo_placeholder");
			_user_1_user_photo_placeholder = _user_1.FindById<ContainerNode>("user_photo_placeholder");
			_user_2_user_photo_placeholder = _user_2.FindById<ContainerNode>("user_photo_placeholder");
			_user_3_user_photo_placeholder = _user_3.FindById<ContainerNode>("user_photo_placeholder");
			_user_4_user_photo_placeholder = _user_4.FindById<ContainerNode>("user_photo_placeholder");
			_user_5_user_photo_placeholder = _user_5.FindById<ContainerNode>("user_photo_placeholder");
			_user_6_user_photo_placeholder = _user_6.FindById<ContainerNode>("user_photo_placeholder");
			_user_7_user_photo_placeholder = _user_7.FindById<ContainerNode>("user_photo_placeholder");
			base.InitializeComponents();
		}

		/// <summary>
		/// Loaded from the "inbox" resource; the three description indexes select entries in
		/// Descriptions.
		/// </summary>
		private sealed class Config
		{
			public int MaxRecentSendersCount;
			public string[] Descriptions;
			public int DefaultDescriptionIndex;
			public int NotEnoughFriendsDescriptionIndex;
			public int NoFriendsDescriptionIndex;
		}
	}
}
