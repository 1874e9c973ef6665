/*
 * Runs the gift center's friend-selection panel. It looks up the scene's nodes by id and builds a
 * scrolling table of friend cells inside the list placeholder. Taps on tabs, reward buttons,
 * filter rows, the search field and the select-all checkbox become events for a listener, which
 * sets the view up through the chained With* calls and pushes state back through UpdateData,
 * SelectedFriendsText, SelectAllState and the Enable/Disable methods. Visual changes are made by
 * sending named events to each node's state machine. Fields holding the current action, reward
 * type, filter and select-all flag make repeated selections no-ops and let the send button's look
 * follow from the action and reward pair.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Bindings;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;
using BB.Features.Overlays.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.UI.Controls;
using BB.UI.ScrollBehavior;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.GiftCenter.Views
{
	#region - FriendsView -

	/// <summary>
	/// Ties the view to the send_request object of the gift_center scene resource, so every id
	/// looked up in InitializeComponents has to exist in that object's node tree.
	/// </summary>
	[SceneResource("external/features/gift_center/gift_center", "send_request.object")]
	public class FriendsView : UiControl, IFriendsView
	{
		#region - Fields -

		/// <summary>
		/// Filled with the selected count and the maximum; for example, 3 and 50 give "You have
		/// selected 3 of 50 friends".
		/// </summary>
		private const string SelectedFriendsTextFormat = "You have selected {0} of {1} friends";
		private const string SelectTopTextFormat = "Select Top {0}";
		private const string SelectAllText = "Select All";

		public const int VisibleFriendsColumn = 4;

		/// <summary>
		/// Subscribed to only while the filter drop-down is open, so that the next touch release
		/// anywhere closes it.
		/// </summary>
		private readonly AbstractTouchTranslator _touchTranslator;
		private readonly ICommonSounds _sounds;

		private readonly TableNode _friendsTable;

		/// <summary>
		/// Built over the search editor node in the constructor and disposed in OnDispose together
		/// with the tooltip.
		/// </summary>
		private readonly HideInputBehavior<VisualLineCursor, GlyphLineProvider> _hideInputBehavior;
		private readonly IGiftCenterTooltip _tooltip;
		/// <summary>
		/// Maps each filter to its drop-down row (0, 1 or 2). ChangeFilterInternal reads it to
		/// choose the check mark and the label, and it stays empty until
		/// WithFilters(FriendsFilterType) fills it.
		/// </summary>
		private readonly Dictionary<GiftCenterFriendsFilter, int> _filtersOrder;

		/// <summary>
		/// Upper bound used by UpdateData for the "Select Top" label. It is 0 until
		/// WithMaxSelectedFriends sets it, and with 0 every non-collection count picks the "Select
		/// Top 0" text.
		/// </summary>
		private int _maxSelectedFriends;

		/// <summary>
		/// The last action and reward type applied. ChangeGiftAction and ChangeRewardType compare
		/// against them, so a value equal to the current one changes no visuals and raises no
		/// event.
		/// </summary>
		private MessageType _giftAction;
		private RewardType _rewardType;
		/// <summary>
		/// Mirrors the checkbox state so that SelectAllBtnOnStateChanged can tell a user toggle
		/// from a programmatic one.
		/// </summary>
		private bool _selectAll;
		
		private ControlNode _content_state;
		private ControlNode _buttons_gifts;
		private ControlNode _btns_send_request;
		private BitmapTextNode _friends_selected_txt;
		private ContainerNode _scroll_bar;
		private MultilineBitmapTextNode _message_txt;
		private ContainerNode _friend_list_ph;
		private ContainerNode _spinner_ph;
		private ButtonNode _btn_send_request;
		private ControlNode _btns_panel;
		private ControlNode _connect_fb;
		private ButtonNode _credits_btn;
		private ButtonNode _power_ups_btn;
		private ButtonNode _spins_btn;
		private ContainerNode _card_ph;
		private MultilineTtfTextNode _name_txt;
		private ButtonNode _request_tab;
		private ButtonNode _send_tab;
		private ContainerNode _scroll_bar_bg;
		private ContainerNode _scroll_bar_container;
		private ControlNode _btn_states;
		private CheckBoxNode _select_all_btn;
		private ControlNode _list_drop_down;
		private ControlNode _search_field;
		private ContainerNode _connect_fb_connect_fb;
		private ControlNode _fb_icon;
		private SoundNode _btn_send_request_mc_sfxButtonSound;
		private SoundNode _credits_btn_mc_sfxButtonSound;
		private SoundNode _power_ups_btn_mc_sfxButtonSound;
		private SoundNode _spins_btn_mc_sfxButtonSound;
		private SoundNode _request_tab_mc_sfxButtonSound;
		private SoundNode _send_tab_mc_sfxButtonSound;
		private SpriteScrollBarNode _scroll_bar_container_scroll_bar;
		private ButtonNode _list_btn;
		private WidgetNode _list;
		private RasterizerNode _search_field_search_field;
		private ButtonNode _fb_connect_btn;
		private IReadOnlyCollection<BitmapTextNode> _select_all_btn_btn_txt;
		private MultilineBitmapTextNode _current_txt;
		private SoundNode _mc_sfxButtonSound;
		private ButtonNode _list_btn_search;
		private ControlNode _filter_type;
		private MultilineBitmapTextNode _selected_txt;
		private TextLineEditorNode _editor_node;
		private MultilineBitmapTextNode _btn_txt;
		private ControlNode _check;
		private SoundNode _list_btn_search_mc_sfxButtonSound;
		private ButtonNode _list_btn_2;
		private ButtonNode _list_btn_1;
		private ButtonNode _list_btn_0;
		private TtfTextNode _search_txt;
		private ControlNode _container;
		private SpriteNode _cursor_anim;
		private MultilineBitmapTextNode _list_btn_2_checkbox_txt;
		private BitmapTextNode _list_btn_1_checkbox_txt;
		private BitmapTextNode _list_btn_0_checkbox_txt;
		private ControlNode _list_btn_2_check;
		private ControlNode _list_btn_1_check;
		private ControlNode _list_btn_0_check;
		private SoundNode _list_btn_2_mc_sfxButtonSound;
		private SoundNode _list_btn_1_mc_sfxButtonSound;
		private SoundNode _list_btn_0_mc_sfxButtonSound;

		#endregion

		#region - Events -

		/// <summary>
		/// Each event starts with an empty handler, so it can be raised with no null check even
		/// when nothing has subscribed.
		/// </summary>
		public event Action<MessageType> ActionChanged = a => { };
		public event Action<RewardType> RewardTypeChanged = a => { };
		public event Action<GiftCenterFriendsFilter> FilterTypeChanged = a => { };
		public event Action<string> SearchChanged = a => { };
		public event Action<bool> SelectAllChanged = a => { };
		public event Action Send = () => { };
		public event Action ConnectClicked = () => { };

		#endregion

		#region - Constructor -

		public FriendsView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUiFactory uiFactory,
			AbstractTouchTranslator touchTranslator,
			ICommonSounds sounds,
			IGiftCenterTooltipFactory giftCenterTooltipFactory,
			IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
		{
			_touchTranslator = touchTranslator;
			_sounds = sounds;
			// A single tooltip is created here and reused for every restricted-friend tap;
			// OnDispose releases it.
			_tooltip = giftCenterTooltipFactory.Create();

			// The spinner is placed in its placeholder and hidden at once; Loading shows it and
			// the returned handle hides it again.
			var spinner = uiFactory.Create<ILoadingView>(true);
			_spinner_ph.AddChild(spinner);
			spinner.AsSpinner();
			_spinner_ph.Hidden = true;

			// The send button starts disabled and stays that way until a caller invokes
			// EnableSend.
			Btn_send_request_Dis();

			// The binding receives FriendsPerRow, 8 friend cells per row.
			_friendsTable = new TableNode(Game, new FriendGiftBinding(uiFactory, FriendsPerRow), 0);
			// Viewport and touch area both match the placeholder's bounds, so the table scrolls
			// and takes touches only inside the placeholder.
			_friendsTable.ViewportSize = _friend_list_ph.BoundingRect.Size();
			_friendsTable.TouchableArea = _friend_list_ph.BoundingRect;
			_friendsTable.DefaultColumnResizeMode = ResizeMode.Stretch;
			_friendsTable.DefaultRowResizeMode = ResizeMode.Stretch;
			_friendsTable.IndexTouchUp += OnIndexTouchUp;
			var scrollbar = _scroll_bar_container_scroll_bar;
			_friendsTable.VerticalBar = scrollbar;
			// The scroll bar's visibility is handed to the outer _scroll_bar container. Loading
			// also hides and restores that container.
			scrollbar.HideBehavior = new VisibilityScrollBarHideBehavior(_scroll_bar);

			_friend_list_ph.AddChild(_friendsTable);

			_hideInputBehavior = new HideInputBehavior<VisualLineCursor, GlyphLineProvider>(touchTranslator, _editor_node);

			_filtersOrder = new Dictionary<GiftCenterFriendsFilter, int>();

			// The list button only opens the drop-down. Row buttons get their handlers later in
			// WithFilters(FriendsFilterType), because what each row selects depends on the filter
			// type.
			_list_btn.Clicked += ListBtnOnClicked;
			_send_tab.Clicked += () => ChangeGiftAction(MessageType.Gift);
			_request_tab.Clicked += () => ChangeGiftAction(MessageType.Request);
			_credits_btn.Clicked += () => ChangeRewardType(RewardType.Credits);
			_power_ups_btn.Clicked += () => ChangeRewardType(RewardType.Powerups);
			_spins_btn.Clicked += () => ChangeRewardType(RewardType.SlotSpins);
			_btn_send_request.Clicked += () => Send();
			// Besides clicks, the Enter key triggers the send button when the keyboard settings
			// ask for it.
			_btn_send_request.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
			// Set before StateChanged is subscribed, so this initial value raises no
			// SelectAllChanged.
			_select_all_btn.Checked = false;
			_select_all_btn.StateChanged += SelectAllBtnOnStateChanged;
			_select_all_btn.Clicked += SelectAllBtnOnClicked;
			// Every change of the editor's text is forwarded as SearchChanged, whether it comes
			// from typing or from ClearSearch.
			_editor_node.EditableText.TextChanged += EditedLineOnVisualTextChanged;

			// The message and the selection counter stay hidden until ShowMessage and
			// SelectedFriendsText are called.
			_message_txt.Hidden = true;
			_friends_selected_txt.Hidden = true;

			// Assigned directly, so no row is checked and no FilterTypeChanged is raised. Because
			// None is never a drop-down option, the first ChangeFilter call with a real filter
			// always goes through.
			Filter = GiftCenterFriendsFilter.None;
			// Every touch event that reaches the drop-down's list node is accepted there.
			_list.TouchEvent += (_, e) => e.Accept();

			_fb_connect_btn.Clicked += () => ConnectClicked();

			Search_field_Show();
		}

		#endregion

		#region - Public Methods -

		public string SearchString => _editor_node.EditableText.Text;

		public GiftCenterFriendsFilter Filter { get; private set; }

		/// <summary>
		/// Size of the card placeholder, so that a caller can size the view it later passes to
		/// WithGiftableItem.
		/// </summary>
		public Size GiftableItemSize => _card_ph.BoundingRect.Size();

		public int FriendsPerRow => 8;

		/// <summary>
		/// Applies action, reward and filter in that order. The first two raise ActionChanged and
		/// RewardTypeChanged when they differ from the current values; the filter change is silent.
		/// Call the WithFilters(FriendsFilterType) overload first so the row order exists,
		/// otherwise the drop-down labels are left as they were.
		/// </summary>
		public IFriendsView WithFilters(MessageType messageType, RewardType rewardType, GiftCenterFriendsFilter filter)
		{
			ChangeGiftAction(messageType);
			ChangeRewardType(rewardType);
			ChangeFilter(filter);

			return this;
		}

		/// <summary>
		/// Assigns filters to the three drop-down rows and picks the matching label set through the
		/// filter_type state. For example, with SendIngredients, choosing CanGetIngredient resolves
		/// to row 2, which checks list_btn_2 and copies its label. Each call adds another click
		/// handler to each row button.
		/// </summary>
		public IFriendsView WithFilters(FriendsFilterType filterType)
		{
			switch (filterType)
			{
				case FriendsFilterType.GiftCenter:
					_filtersOrder[GiftCenterFriendsFilter.WhoGiftedMe] = 0;
					_filtersOrder[GiftCenterFriendsFilter.WhoPlay] = 1;
					_filtersOrder[GiftCenterFriendsFilter.All] = 2;
					// Row clicks go through ChangeFilterInternal without the silent flag, so a
					// user's pick raises FilterTypeChanged.
					_list_btn_0.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.WhoGiftedMe);
					_list_btn_1.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.WhoPlay);
					_list_btn_2.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.All);

					Filter_type_Default();
					break;
				case FriendsFilterType.SendIngredients:
					_filtersOrder[GiftCenterFriendsFilter.All] = 0;
					_filtersOrder[GiftCenterFriendsFilter.WhoGiftedMe] = 1;
					_filtersOrder[GiftCenterFriendsFilter.CanGetIngredient] = 2;
					_list_btn_0.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.All);
					_list_btn_1.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.WhoGiftedMe);
					_list_btn_2.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.CanGetIngredient);

					Filter_type_Sending();
					break;
				case FriendsFilterType.RequestIngredients:
					_filtersOrder[GiftCenterFriendsFilter.All] = 0;
					_filtersOrder[GiftCenterFriendsFilter.HasIngredient] = 1;
					_filtersOrder[GiftCenterFriendsFilter.WhoIGifted] = 2;
					_list_btn_0.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.All);
					_list_btn_1.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.HasIngredient);
					_list_btn_2.Clicked += () => ChangeFilterInternal(GiftCenterFriendsFilter.WhoIGifted);

					Filter_type_Requesting();
					break;
				default:
					// Any other filter type is rejected; no rows are wired and nothing is
					// returned.
					throw new ArgumentOutOfRangeException(nameof(filterType), filterType, null);
			}

			return this;
		}

		public IFriendsView WithMaxSelectedFriends(int maxSelectedFriends)
		{
			_maxSelectedFriends = maxSelectedFriends;

			return this;
		}

		/// <summary>
		/// Adds the gift's view under the card placeholder and shows its name next to it.
		/// </summary>
		public IFriendsView WithGiftableItem(IContentView giftableItemView, string giftName)
		{
			_card_ph.AddChild(giftableItemView);
			_name_txt.SetText(giftName);

			return this;
		}

		/// <summary>
		/// Picks the select-all label and then swaps the table's data. For example, with a limit of
		/// 20, a count of 30 and reward Credits the label reads "Select Top 20". With reward
		/// Collection, or with a count of 10, it reads "Select All".
		/// </summary>
		public void UpdateData(IDataModel friends, int count)
		{
			var isCollection = _rewardType == RewardType.Collection;
			_btn_txt.SetText(count >= _maxSelectedFriends && !isCollection
				? string.Format(SelectTopTextFormat, _maxSelectedFriends)
				: SelectAllText);

			// The model swap is marshalled onto the game's context. The disposal check inside it
			// covers the case where the view has been disposed before the queued action runs.
			ContextMarshaller.MarshalAsync(Game, () =>
			{
				if (!_friendsTable.IsDisposed)
				{
					_friendsTable.DataModel = friends;
					// Each new model scrolls the table back to the top.
					_friendsTable.ContentOffset = Vector2D.Zero;
				}
			});
		}

		/// <summary>
		/// Shows the counter on first use and keeps it visible afterwards; the numbers are
		/// formatted with ToString before going into the format string.
		/// </summary>
		public void SelectedFriendsText(int count, int max)
		{
			_friends_selected_txt.Hidden = false;
			_friends_selected_txt.SetText(string.Format(SelectedFriendsTextFormat, count.ToString(), max.ToString()));
		}

		/// <summary>
		/// The field is set before the checkbox so that the StateChanged handler sees the two as
		/// equal and does not echo SelectAllChanged back to the caller.
		/// </summary>
		public void SelectAllState(bool select)
		{
			_selectAll = select;
			_select_all_btn.Checked = select;
		}

		public void EnableFbIcon()
		{
			Fb_icon_Show();
		}

		public void SetFriendsListContent()
		{
			Content_state_FriendsList();
		}

		public void SetFacebookConnectContent()
		{
			Content_state_FbConnect();
		}

		public void HideRequestTab()
		{
			Request_tab_Hide();
		}

		/// <summary>
		/// Locks the panel to requesting: request-style send button, no select-all, request-only
		/// tab strip and the request tab marked active. SendOnly does the same for sending.
		/// </summary>
		public void RequestOnly()
		{
			Btn_states_Request();
			Btns_panel_WithoutSelectAll();
			Btns_send_request_Request();
			Request_tab_Active();
		}

		public void SendOnly()
		{
			Btn_states_Send();
			Btns_panel_WithoutSelectAll();
			Btns_send_request_Send();
			Send_tab_Active();
		}

		public void ShowGift()
		{
			Buttons_gifts_Gift();
		}

		public void HideGiftItemFrame()
		{
			Buttons_gifts_GiftNoFrame();
		}

		public void DisableSend()
		{
			Btn_send_request_Dis();
		}

		public void EnableSend()
		{
			Btn_send_request_Up();
		}

		public void DisableSelect()
		{
			Select_all_btn_Dis();
		}

		public void EnableSelect()
		{
			Select_all_btn_Up();
		}

		/// <summary>
		/// Any TextChanged raised by this assignment reaches the editor subscription, which
		/// forwards it as SearchChanged.
		/// </summary>
		public void ClearSearch()
		{
			_editor_node.EditableText.Text = string.Empty;
		}

		/// <summary>
		/// Blocks input on every interactive part of the panel, optionally hides the list, and
		/// shows the spinner. Disposing the returned handle undoes all of this, so callers should
		/// wrap the work in a using block or dispose the handle on every path.
		/// </summary>
		public IDisposable Loading(bool hideFriends)
		{
			_spinner_ph.Hidden = false;
			_fb_connect_btn.BlockEvents = true;
			// Visibility is captured before hiding so the handle restores whatever it was, e.g. a
			// table that was already hidden stays hidden.
			bool friendsTableHidden = _friendsTable.Hidden, scrollBarHidden = _scroll_bar.Hidden;
			if (hideFriends)
			{
				_friendsTable.Hidden = true;
				_scroll_bar.Hidden = true;
			}
			// These block flags are not captured; disposing the handle sets each one back to false
			// whatever it was before.
			_friendsTable.BlockEvents = true;
			_scroll_bar.BlockEvents = true;
			_btn_send_request.BlockEvents = true;
			_select_all_btn.BlockEvents = true;
			_list_drop_down.BlockEvents = true;
			_buttons_gifts.BlockEvents = true;
			_request_tab.BlockEvents = true;
			_send_tab.BlockEvents = true;
			_search_field.BlockEvents = true;

			return new DisposableSource(() =>
			{
				_friendsTable.BlockEvents = false;
				_scroll_bar.BlockEvents = false;
				_btn_send_request.BlockEvents = false;
				_select_all_btn.BlockEvents = false;
				_list_drop_down.BlockEvents = false;
				_buttons_gifts.BlockEvents = false;
				_request_tab.BlockEvents = false;
				_send_tab.BlockEvents = false;
				_search_field.BlockEvents = false;
				_friendsTable.Hidden = friendsTableHidden;
				_scroll_bar.Hidden = scrollBarHidden;
				_fb_connect_btn.BlockEvents = false;
				_spinner_ph.Hidden = true;
			});
		}

		public void ShowMessage(string message)
		{
			_message_txt.SetText(message);
			_message_txt.Hidden = false;
		}

		public void HideMessage()
		{
			_message_txt.Hidden = true;
		}

		/// <summary>
		/// Each filter maps to a fixed row: WhoGiftedMe to button 0, WhoPlay to 1, All to 2, and
		/// any other filter does nothing. Disabling a row also clears its check mark, while
		/// enabling only restores the button's up state.
		/// </summary>
		public void FilterState(GiftCenterFriendsFilter filter, bool enabled)
		{
			switch (filter)
			{
				case GiftCenterFriendsFilter.WhoGiftedMe:
					if (enabled)
						List_btn_0_Up();
					else
					{
						List_btn_0_Dis();
						List_btn_0_check_Off();
					}

					break;
				case GiftCenterFriendsFilter.WhoPlay:
					if (enabled)
						List_btn_1_Up();
					else
					{
						List_btn_1_Dis();
						List_btn_1_check_Off();
					}

					break;
				case GiftCenterFriendsFilter.All:
					if (enabled)
						List_btn_2_Up();
					else
					{
						List_btn_2_Dis();
						List_btn_2_check_Off();
					}

					break;
			}
		}

		/// <summary>
		/// The touch subscription is removed here in case the view is disposed while the drop-down
		/// is still open.
		/// </summary>
		protected override void OnDispose()
		{
			_touchTranslator.Translated -= TouchTranslatorOnTranslated;
			_hideInputBehavior.Dispose();
			_tooltip.Dispose();

			base.OnDispose();
		}

		#endregion

		#region - Private Methods -

		private void EditedLineOnVisualTextChanged(string s)
		{
			SearchChanged(s);
		}

		/// <summary>
		/// Switches the tab highlight, stores the action, refreshes the send button's look and
		/// raises ActionChanged. Action values other than Gift and Request skip the tab change but
		/// still update state and raise the event.
		/// </summary>
		private void ChangeGiftAction(MessageType action)
		{
			if (_giftAction != action)
			{
				if (action == MessageType.Gift)
				{
					Send_tab_Active();
					Request_tab_Up();
				}
				else if (action == MessageType.Request)
				{
					Request_tab_Active();
					Send_tab_Up();
				}

				_giftAction = action;

				// Must run after the field is updated, because ChangeSendButtonState reads
				// _giftAction and _rewardType.
				ChangeSendButtonState();

				ActionChanged(_giftAction);
			}
		}

		/// <summary>
		/// Highlights the chosen reward button and un-highlights the other two. Collection-style
		/// rewards instead hide the request tab and put the gift panel into its gift state. The
		/// send button is then refreshed and RewardTypeChanged is raised.
		/// </summary>
		private void ChangeRewardType(RewardType rewardType)
		{
			if (_rewardType != rewardType)
			{
				switch (rewardType)
				{
					case RewardType.Credits:
						Credits_btn_Picked();
						Power_ups_btn_Up();
						Spins_btn_Up();
						break;
					case RewardType.Powerups:
						Credits_btn_Up();
						Power_ups_btn_Picked();
						Spins_btn_Up();
						break;
					case RewardType.SlotSpins:
						Credits_btn_Up();
						Power_ups_btn_Up();
						Spins_btn_Picked();
						break;
					// These reward kinds have no reward button of their own. Hiding the request
					// tab leaves sending as the only action shown.
					case RewardType.Collection:
					case RewardType.FreeCollection:
					case RewardType.AlbumSticker:
					case RewardType.ChefIngredient:
					case RewardType.AlbumJoker:
						Request_tab_Hide();
						Buttons_gifts_Gift();
						break;
				}

				_rewardType = rewardType;

				ChangeSendButtonState();

				RewardTypeChanged(_rewardType);
			}
		}

		/// <summary>
		/// Public entry point for callers: it changes the filter without raising FilterTypeChanged,
		/// because the caller already knows which filter it chose.
		/// </summary>
		public void ChangeFilter(GiftCenterFriendsFilter filter)
		{
			ChangeFilterInternal(filter, true);
		}

		/// <summary>
		/// Ignores a filter equal to the current one. Otherwise it looks up the filter's row in
		/// _filtersOrder, checks that row, clears the other two and the search row's check, and
		/// copies the row's label to both the list header and the drop-down button.
		/// </summary>
		private void ChangeFilterInternal(GiftCenterFriendsFilter filter, bool silent = false)
		{
			if (Filter != filter)
			{
				// Fallback label: when the filter has no row, the current header text is written
				// back unchanged, but Filter is still updated below.
				var text = _selected_txt.TextRenderer.Text;
				if (_filtersOrder.TryGetValue(filter, out var order))
				{
					switch (order)
					{
						case 0:
							List_btn_0_check_On();
							List_btn_1_check_Off();
							List_btn_2_check_Off();
							Check_Off();
							text = _list_btn_0_checkbox_txt.TextRenderer.Text;
							break;
						case 1:
							List_btn_0_check_Off();
							List_btn_1_check_On();
							List_btn_2_check_Off();
							Check_Off();
							text = _list_btn_1_checkbox_txt.TextRenderer.Text;
							break;
						case 2:
							List_btn_0_check_Off();
							List_btn_1_check_Off();
							List_btn_2_check_On();
							Check_Off();
							text = _list_btn_2_checkbox_txt.TextRenderer.Text;
							break;
					}
				}

				_selected_txt.SetText(text);
				_current_txt.SetText(text);

				// Stored before the event is raised, so handlers reading the Filter property see
				// the new value.
				Filter = filter;

				if (!silent)
				{
					FilterTypeChanged(Filter);
				}
			}
		}

		/// <summary>
		/// Chooses the send button's look from the action and reward pair, e.g. Request with
		/// SlotSpins gives request_spins. Pairs without a case, such as Request with Collection or
		/// Gift with AlbumJoker, leave the button's state as it was.
		/// </summary>
		private void ChangeSendButtonState()
		{
			if (_giftAction == MessageType.Request)
			{
				switch (_rewardType)
				{
					case RewardType.Credits:
						Btn_states_RequestCredits();
						break;
					case RewardType.Powerups:
						Btn_states_RequestPowerUps();
						break;
					case RewardType.SlotSpins:
						Btn_states_RequestSpins();
						break;
				}
			}
			else
			{
				switch (_rewardType)
				{
					case RewardType.Credits:
						Btn_states_Credits();
						break;
					case RewardType.Powerups:
						Btn_states_PowerUps();
						break;
					case RewardType.SlotSpins:
						Btn_states_Spins();
						break;
					case RewardType.Collection:
					case RewardType.FreeCollection:
					case RewardType.AlbumSticker:
					case RewardType.ChefIngredient:
						Btn_states_CollectionItem();
						break;
				}
			}
		}

		/// <summary>
		/// Raises SelectAllChanged only when the checkbox differs from the stored flag. A user
		/// toggle passes this test; a change made through SelectAllState does not, because the flag
		/// was set first.
		/// </summary>
		private void SelectAllBtnOnStateChanged(int i)
		{
			if (_select_all_btn.Checked != _selectAll)
			{
				_selectAll = _select_all_btn.Checked;
				SelectAllChanged(_selectAll);
			}
		}

		/// <summary>
		/// Opens the drop-down and starts listening for touches so the next release closes it. The
		/// release that opens it is not seen, since the subscription is added while that click is
		/// handled.
		/// </summary>
		private void ListBtnOnClicked()
		{
			List_drop_down_OpenSend();
			_touchTranslator.Translated += TouchTranslatorOnTranslated;
		}

		private void TouchTranslatorOnTranslated(Event @event)
		{
			if (@event is UpEvent)
			{
				// Closing is queued on the game's context instead of run here. This lets the
				// current touch finish first, so a tap on a row still reaches the row button
				// before the list closes.
				ContextMarshaller.MarshalAsync(Game, CloseDropDown);
			}
		}

		/// <summary>
		/// Unsubscribes before closing, so only the first release after opening triggers a close.
		/// </summary>
		private void CloseDropDown()
		{
			_touchTranslator.Translated -= TouchTranslatorOnTranslated;
			List_drop_down_Closed();
		}

		/// <summary>
		/// Plays the shared button sound when the select-all checkbox is clicked.
		/// </summary>
		private void SelectAllBtnOnClicked()
		{
			_sounds.PlayButtonSound();
		}

		/// <summary>
		/// Shows the tooltip only for friend cells that carry a restriction description; taps on
		/// other cells do nothing here. Both scroll behaviours are cancelled so the list does not
		/// keep moving under the tooltip.
		/// </summary>
		private void OnIndexTouchUp(Index index)
		{
			if (_friendsTable.DataModel.Data(index) is FriendViewModel friend
			    && !friend.RestrictionDescription.IsNullOrEmpty())
			{
				_friendsTable.ScrollBehaviour.Cancel();
				_friendsTable.ScrollToBehaviour.Cancel();

				// Converts the cell's centre to root coordinates. For example, a midpoint of (50,
				// 300) inside a table placed at (100, 200) and scrolled to (0, 250) gives (150,
				// 250).
				var friendPosition = _friendsTable.VisualRect(index).GetMidpoint()
					+ _friendsTable.CalculateRelativePosition(_rootNode)
					- _friendsTable.ContentOffset;

				// Puts the tooltip one draw step above the highest child of the root so it draws
				// over the rest of the panel.
				_tooltip.Content.DrawOrder = _rootNode.GetMaxChildDrawOrder() + 1;
				_tooltip.SetFriend(friend);
				_tooltip.ShowInPosition(_rootNode, friendPosition);
			}
		}

		/// <summary>
		/// From here on, each helper sends one named event to a single node's state machine. The
		/// _Async twin of each helper returns the Task from SendEventAsync so a caller can await
		/// the transition.
		/// </summary>
		private void Content_state_FriendsList()
		{
			_content_state.StateMachine.SendEvent("friends_list");
		}

		private Task Content_state_FriendsList_Async()
		{
			return SendEventAsync(_content_state, "friends_list");
		}

		private void Content_state_FbConnect()
		{
			_content_state.StateMachine.SendEvent("fb_connect");
		}

		private Task Content_state_FbConnect_Async()
		{
			return SendEventAsync(_content_state, "fb_connect");
		}

		private void Btn_send_request_Up()
		{
			_btn_send_request.StateMachine.SendEvent("up");
		}

		private Task Btn_send_request_Up_Async()
		{
			return SendEventAsync(_btn_send_request, "up");
		}

		private void Btn_send_request_Dis()
		{
			_btn_send_request.StateMachine.SendEvent("dis");
		}

		private Task Btn_send_request_Dis_Async()
		{
			return SendEventAsync(_btn_send_request, "dis");
		}

		private void Btn_states_Credits()
		{
			_btn_states.StateMachine.SendEvent("credits");
		}

		private Task Btn_states_Credits_Async()
		{
			return SendEventAsync(_btn_states, "credits");
		}

		private void Btn_states_PowerUps()
		{
			_btn_states.StateMachine.SendEvent("power_ups");
		}

		private Task Btn_states_PowerUps_Async()
		{
			return SendEventAsync(_btn_states, "power_ups");
		}

		private void Btn_states_Spins()
		{
			_btn_states.StateMachine.SendEvent("spins");
		}

		private Task Btn_states_Spins_Async()
		{
			return SendEventAsync(_btn_states, "spins");
		}

		private void Btn_states_RequestCredits()
		{
			_btn_states.StateMachine.SendEvent("request_credits");
		}

		private Task Btn_states_RequestCredits_Async()
		{
			return SendEventAsync(_btn_states, "request_credits");
		}

		private void Btn_states_RequestPowerUps()
		{
			_btn_states.StateMachine.SendEvent("request_power_ups");
		}

		private Task Btn_states_RequestPowerUps_Async()
		{
			return SendEventAsync(_btn_states, "request_power_ups");
		}

		private void Btn_states_RequestSpins()
		{
			_btn_states.StateMachine.SendEvent("request_spins");
		}

		private Task Btn_states_RequestSpins_Async()
		{
			return SendEventAsync(_btn_states, "request_spins");
		}

		private void Btn_states_CollectionItem()
		{
			_btn_states.StateMachine.SendEvent("collection_item");
		}

		private Task Btn_states_CollectionItem_Async()
		{
			return SendEventAsync(_btn_states, "collection_item");
		}

		private void Btn_states_Send()
		{
			_btn_states.StateMachine.SendEvent("send");
		}

		private Task Btn_states_Send_Async()
		{
			return SendEventAsync(_btn_states, "send");
		}

		private void Btn_states_Request()
		{
			_btn_states.StateMachine.SendEvent("request");
		}

		private Task Btn_states_Request_Async()
		{
			return SendEventAsync(_btn_states, "request");
		}

		private void Btns_panel_WithSelectAll()
		{
			_btns_panel.StateMachine.SendEvent("with_select_all");
		}

		private Task Btns_panel_WithSelectAll_Async()
		{
			return SendEventAsync(_btns_panel, "with_select_all");
		}

		private void Btns_panel_WithoutSelectAll()
		{
			_btns_panel.StateMachine.SendEvent("without_select_all");
		}

		private Task Btns_panel_WithoutSelectAll_Async()
		{
			return SendEventAsync(_btns_panel, "without_select_all");
		}

		private void Select_all_btn_Up()
		{
			_select_all_btn.StateMachine.SendEvent("up");
		}

		private Task Select_all_btn_Up_Async()
		{
			return SendEventAsync(_select_all_btn, "up");
		}

		private void Select_all_btn_Dis()
		{
			_select_all_btn.StateMachine.SendEvent("dis");
		}

		private Task Select_all_btn_Dis_Async()
		{
			return SendEventAsync(_select_all_btn, "dis");
		}

		private void List_drop_down_Closed()
		{
			_list_drop_down.StateMachine.SendEvent("closed");
		}

		private Task List_drop_down_Closed_Async()
		{
			return SendEventAsync(_list_drop_down, "closed");
		}

		private void List_drop_down_Open()
		{
			_list_drop_down.StateMachine.SendEvent("open");
		}

		private Task List_drop_down_Open_Async()
		{
			return SendEventAsync(_list_drop_down, "open");
		}

		private void List_drop_down_OpenSend()
		{
			_list_drop_down.StateMachine.SendEvent("open_send");
		}

		private Task List_drop_down_OpenSend_Async()
		{
			return SendEventAsync(_list_drop_down, "open_send");
		}

		private void List_btn_Up()
		{
			_list_btn.StateMachine.SendEvent("up");
		}

		private Task List_btn_Up_Async()
		{
			return SendEventAsync(_list_btn, "up");
		}

		private void List_btn_Up1()
		{
			_list_btn.StateMachine.SendEvent("up1");
		}

		private Task List_btn_Up1_Async()
		{
			return SendEventAsync(_list_btn, "up1");
		}

		private void List_btn_search_Up()
		{
			_list_btn_search.StateMachine.SendEvent("up");
		}

		private Task List_btn_search_Up_Async()
		{
			return SendEventAsync(_list_btn_search, "up");
		}

		private void List_btn_search_Dis()
		{
			_list_btn_search.StateMachine.SendEvent("dis");
		}

		private Task List_btn_search_Dis_Async()
		{
			return SendEventAsync(_list_btn_search, "dis");
		}

		private void List_btn_search_Up1()
		{
			_list_btn_search.StateMachine.SendEvent("up1");
		}

		private Task List_btn_search_Up1_Async()
		{
			return SendEventAsync(_list_btn_search, "up1");
		}

		private void Check_Off()
		{
			_check.StateMachine.SendEvent("off");
		}

		private Task Check_Off_Async()
		{
			return SendEventAsync(_check, "off");
		}

		private void Check_On()
		{
			_check.StateMachine.SendEvent("on");
		}

		private Task Check_On_Async()
		{
			return SendEventAsync(_check, "on");
		}

		private void Filter_type_Default()
		{
			_filter_type.StateMachine.SendEvent("default");
		}

		private Task Filter_type_Default_Async()
		{
			return SendEventAsync(_filter_type, "default");
		}

		private void Filter_type_Sending()
		{
			_filter_type.StateMachine.SendEvent("sending");
		}

		private Task Filter_type_Sending_Async()
		{
			return SendEventAsync(_filter_type, "sending");
		}

		private void Filter_type_Requesting()
		{
			_filter_type.StateMachine.SendEvent("requesting");
		}

		private Task Filter_type_Requesting_Async()
		{
			return SendEventAsync(_filter_type, "requesting");
		}

		private void List_btn_2_Up()
		{
			_list_btn_2.StateMachine.SendEvent("up");
		}

		private Task List_btn_2_Up_Async()
		{
			return SendEventAsync(_list_btn_2, "up");
		}

		private void List_btn_2_Dis()
		{
			_list_btn_2.StateMachine.SendEvent("dis");
		}

		private Task List_btn_2_Dis_Async()
		{
			return SendEventAsync(_list_btn_2, "dis");
		}

		private void List_btn_2_Up1()
		{
			_list_btn_2.StateMachine.SendEvent("up1");
		}

		private Task List_btn_2_Up1_Async()
		{
			return SendEventAsync(_list_btn_2, "up1");
		}

		private void List_btn_2_check_Off()
		{
			_list_btn_2_check.StateMachine.SendEvent("off");
		}

		private Task List_btn_2_check_Off_Async()
		{
			return SendEventAsync(_list_btn_2_check, "off");
		}

		private void List_btn_2_check_On()
		{
			_list_btn_2_check.StateMachine.SendEvent("on");
		}

		private Task List_btn_2_check_On_Async()
		{
			return SendEventAsync(_list_btn_2_check, "on");
		}

		private void List_btn_1_Up()
		{
			_list_btn_1.StateMachine.SendEvent("up");
		}

		private Task List_btn_1_Up_Async()
		{
			return SendEventAsync(_list_btn_1, "up");
		}

		private void List_btn_1_Dis()
		{
			_list_btn_1.StateMachine.SendEvent("dis");
		}

		private Task List_btn_1_Dis_Async()
		{
			return SendEventAsync(_list_btn_1, "dis");
		}

		private void List_btn_1_Up1()
		{
			_list_btn_1.StateMachine.SendEvent("up1");
		}

		private Task List_btn_1_Up1_Async()
		{
			return SendEventAsync(_list_btn_1, "up1");
		}

		private void List_btn_1_check_Off()
		{
			_list_btn_1_check.StateMachine.SendEvent("off");
		}

		private Task List_btn_1_check_Off_Async()
		{
			return SendEventAsync(_list_btn_1_check, "off");
		}

		private void List_btn_1_check_On()
		{
			_list_btn_1_check.StateMachine.SendEvent("on");
		}

		private Task List_btn_1_check_On_Async()
		{
			return SendEventAsync(_list_btn_1_check, "on");
		}

		private void List_btn_0_Up()
		{
			_list_btn_0.StateMachine.SendEvent("up");
		}

		private Task List_btn_0_Up_Async()
		{
			return SendEventAsync(_list_btn_0, "up");
		}

		private void List_btn_0_Dis()
		{
			_list_btn_0.StateMachine.SendEvent("dis");
		}

		private Task List_btn_0_Dis_Async()
		{
			return SendEventAsync(_list_btn_0, "dis");
		}

		private void List_btn_0_Up1()
		{
			_list_btn_0.StateMachine.SendEvent("up1");
		}

		private Task List_btn_0_Up1_Async()
		{
			return SendEventAsync(_list_btn_0, "up1");
		}

		private void List_btn_0_check_Off()
		{
			_list_btn_0_check.StateMachine.SendEvent("off");
		}

		private Task List_btn_0_check_Off_Async()
		{
			return SendEventAsync(_list_btn_0_check, "off");
		}

		private void List_btn_0_check_On()
		{
			_list_btn_0_check.StateMachine.SendEvent("on");
		}

		private Task List_btn_0_check_On_Async()
		{
			return SendEventAsync(_list_btn_0_check, "on");
		}

		private void Search_field_Hide()
		{
			_search_field.StateMachine.SendEvent("hide");
		}

		private Task Search_field_Hide_Async()
		{
			return SendEventAsync(_search_field, "hide");
		}

		private void Search_field_Show()
		{
			_search_field.StateMachine.SendEvent("show");
		}

		private Task Search_field_Show_Async()
		{
			return SendEventAsync(_search_field, "show");
		}

		private void Connect_fb_Show()
		{
			_connect_fb.StateMachine.SendEvent("show");
		}

		private Task Connect_fb_Show_Async()
		{
			return SendEventAsync(_connect_fb, "show");
		}

		private void Connect_fb_Default()
		{
			_connect_fb.StateMachine.SendEvent("default");
		}

		private Task Connect_fb_Default_Async()
		{
			return SendEventAsync(_connect_fb, "default");
		}

		private void Fb_connect_btn_Up()
		{
			_fb_connect_btn.StateMachine.SendEvent("up");
		}

		private Task Fb_connect_btn_Up_Async()
		{
			return SendEventAsync(_fb_connect_btn, "up");
		}

		private void Fb_connect_btn_Disable()
		{
			_fb_connect_btn.StateMachine.SendEvent("disable");
		}

		private Task Fb_connect_btn_Disable_Async()
		{
			return SendEventAsync(_fb_connect_btn, "disable");
		}

		private void Buttons_gifts_Buttons()
		{
			_buttons_gifts.StateMachine.SendEvent("buttons");
		}

		private Task Buttons_gifts_Buttons_Async()
		{
			return SendEventAsync(_buttons_gifts, "buttons");
		}

		private void Buttons_gifts_Gift()
		{
			_buttons_gifts.StateMachine.SendEvent("gift");
		}

		private Task Buttons_gifts_Gift_Async()
		{
			return SendEventAsync(_buttons_gifts, "gift");
		}

		private void Buttons_gifts_GiftNoFrame()
		{
			_buttons_gifts.StateMachine.SendEvent("gift_no_frame");
		}

		private Task Buttons_gifts_GiftNoFrame_Async()
		{
			return SendEventAsync(_buttons_gifts, "gift_no_frame");
		}

		private void Credits_btn_Picked()
		{
			_credits_btn.StateMachine.SendEvent("picked");
		}

		private Task Credits_btn_Picked_Async()
		{
			return SendEventAsync(_credits_btn, "picked");
		}

		private void Credits_btn_Up()
		{
			_credits_btn.StateMachine.SendEvent("up");
		}

		private Task Credits_btn_Up_Async()
		{
			return SendEventAsync(_credits_btn, "up");
		}

		private void Power_ups_btn_Up()
		{
			_power_ups_btn.StateMachine.SendEvent("up");
		}

		private Task Power_ups_btn_Up_Async()
		{
			return SendEventAsync(_power_ups_btn, "up");
		}

		private void Power_ups_btn_Picked()
		{
			_power_ups_btn.StateMachine.SendEvent("picked");
		}

		private Task Power_ups_btn_Picked_Async()
		{
			return SendEventAsync(_power_ups_btn, "picked");
		}

		private void Spins_btn_Up()
		{
			_spins_btn.StateMachine.SendEvent("up");
		}

		private Task Spins_btn_Up_Async()
		{
			return SendEventAsync(_spins_btn, "up");
		}

		private void Spins_btn_Picked()
		{
			_spins_btn.StateMachine.SendEvent("picked");
		}

		private Task Spins_btn_Picked_Async()
		{
			return SendEventAsync(_spins_btn, "picked");
		}

		private void Btns_send_request_SendRequest()
		{
			_btns_send_request.StateMachine.SendEvent("send_request");
		}

		private Task Btns_send_request_SendRequest_Async()
		{
			return SendEventAsync(_btns_send_request, "send_request");
		}

		private void Btns_send_request_Send()
		{
			_btns_send_request.StateMachine.SendEvent("send");
		}

		private Task Btns_send_request_Send_Async()
		{
			return SendEventAsync(_btns_send_request, "send");
		}

		private void Btns_send_request_Request()
		{
			_btns_send_request.StateMachine.SendEvent("request");
		}

		private Task Btns_send_request_Request_Async()
		{
			return SendEventAsync(_btns_send_request, "request");
		}

		private void Request_tab_Up()
		{
			_request_tab.StateMachine.SendEvent("up");
		}

		private Task Request_tab_Up_Async()
		{
			return SendEventAsync(_request_tab, "up");
		}

		private void Request_tab_Active()
		{
			_request_tab.StateMachine.SendEvent("active");
		}

		private Task Request_tab_Active_Async()
		{
			return SendEventAsync(_request_tab, "active");
		}

		private void Request_tab_Hide()
		{
			_request_tab.StateMachine.SendEvent("hide");
		}

		private Task Request_tab_Hide_Async()
		{
			return SendEventAsync(_request_tab, "hide");
		}

		private void Fb_icon_None()
		{
			_fb_icon.StateMachine.SendEvent("none");
		}

		private Task Fb_icon_None_Async()
		{
			return SendEventAsync(_fb_icon, "none");
		}

		private void Fb_icon_Show()
		{
			_fb_icon.StateMachine.SendEvent("show");
		}

		private Task Fb_icon_Show_Async()
		{
			return SendEventAsync(_fb_icon, "show");
		}

		private void Send_tab_Active()
		{
			_send_tab.StateMachine.SendEvent("active");
		}

		private Task Send_tab_Active_Async()
		{
			return SendEventAsync(_send_tab, "active");
		}

		private void Send_tab_Up()
		{
			_send_tab.StateMachine.SendEvent("up");
		}

		private Task Send_tab_Up_Async()
		{
			return SendEventAsync(_send_tab, "up");
		}

		/// <summary>
		/// Resolves every node field by id. Lookups go from parent to child, so a field must be
		/// assigned before any line that searches under it; for example, _content_state comes
		/// before the nodes found inside it.
		/// </summary>
		protected override void InitializeComponents()
		{
			_content_state = _rootNode.FindById<ControlNode>("content_state");
			_buttons_gifts = _rootNode.FindById<ControlNode>("buttons_gifts");
			_btns_send_request = _rootNode.FindById<ControlNode>("btns_send_request");
			_friends_selected_txt = _content_state.FindById<BitmapTextNode>("friends_selected_txt");
			_scroll_bar = _content_state.FindById<ContainerNode>("scroll_bar");
			_message_txt = _content_state.FindById<MultilineBitmapTextNode>("message_txt");
			_friend_list_ph = _content_state.FindById<ContainerNode>("friend_list_ph");
			_spinner_ph = _content_state.FindById<ContainerNode>("spinner_ph");
			_btn_send_request = _content_state.FindById<ButtonNode>("btn_send_request");
			_btns_panel = _content_state.FindById<ControlNode>("btns_panel");
			_connect_fb = _content_state.FindById<ControlNode>("connect_fb");
			_credits_btn = _buttons_gifts.FindById<ButtonNode>("credits_btn");
			_power_ups_btn = _buttons_gifts.FindById<ButtonNode>("power_ups_btn");
			_spins_btn = _buttons_gifts.FindById<ButtonNode>("spins_btn");
			_card_ph = _buttons_gifts.FindById<ContainerNode>("card_ph");
			_name_txt = _buttons_gifts.FindById<MultilineTtfTextNode>("name_txt");
			_request_tab = _btns_send_request.FindById<ButtonNode>("request_tab");
			_send_tab = _btns_send_request.FindById<ButtonNode>("send_tab");
			_scroll_bar_bg = _scroll_bar.FindById<ContainerNode>("scroll_bar_bg");
			_scroll_bar_container = _scroll_bar.FindById<ContainerNode>("scroll_bar_container");
			_btn_states = _btn_send_request.FindById<ControlNode>("btn_states");
			_select_all_btn = _btns_panel.FindById<CheckBoxNode>("select_all_btn");
			_list_drop_down = _btns_panel.FindById<ControlNode>("list_drop_down");
			_search_field = _btns_panel.FindById<ControlNode>("search_field");
			_connect_fb_connect_fb = _connect_fb.FindById<ContainerNode>("connect_fb");
			_fb_icon = _request_tab.FindById<ControlNode>("fb_icon");
			_btn_send_request_mc_sfxButtonSound = _btn_send_request.FindById<SoundNode>("mc_sfxButtonSound");
			_credits_btn_mc_sfxButtonSound = _credits_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_power_ups_btn_mc_sfxButtonSound = _power_ups_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_spins_btn_mc_sfxButtonSound = _spins_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_request_tab_mc_sfxButtonSound = _request_tab.FindById<SoundNode>("mc_sfxButtonSound");
			_send_tab_mc_sfxButtonSound = _send_tab.FindById<SoundNode>("mc_sfxButtonSound");
			_scroll_bar_container_scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
			_list_btn = _list_drop_down.FindById<ButtonNode>("list_btn");
			_list = _list_drop_down.FindById<WidgetNode>("list");
			_search_field_search_field = _search_field.FindById<RasterizerNode>("search_field");
			_fb_connect_btn = _connect_fb_connect_fb.FindById<ButtonNode>("fb_connect_btn");
			// Collects every node under the checkbox with this id, unlike the single-node FindById
			// lookups around it.
			_select_all_btn_btn_txt = _select_all_btn.FindAllById<BitmapTextNode>("btn_txt");
			_current_txt = _list_btn.FindById<MultilineBitmapTextNode>("current_txt");
			_mc_sfxButtonSound = _list_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_list_btn_search = _list.FindById<ButtonNode>("list_btn_search");
			_filter_type = _list.FindById<ControlNode>("filter_type");
			_selected_txt = _list.FindById<MultilineBitmapTextNode>("selected_txt");
			_editor_node = _search_field_search_field.FindById<TextLineEditorNode>("editor_node");
			_btn_txt = _list_btn_search.FindById<MultilineBitmapTextNode>("btn_txt");
			_check = _list_btn_search.FindById<ControlNode>("check");
			_list_btn_search_mc_sfxButtonSound = _list_btn_search.FindById<SoundNode>("mc_sfxButtonSound");
			_list_btn_2 = _filter_type.FindById<ButtonNode>("list_btn_2");
			_list_btn_1 = _filter_type.FindById<ButtonNode>("list_btn_1");
			_list_btn_0 = _filter_type.FindById<ButtonNode>("list_btn_0");
			_search_txt = _editor_node.FindById<TtfTextNode>("search_txt");
			_container = _editor_node.FindById<ControlNode>("container");
			_cursor_anim = _container.FindById<SpriteNode>("cursor_anim");
			// Row 2's label is a multiline text node while rows 0 and 1 use single-line ones.
			// ChangeFilterInternal reads each label's text through its TextRenderer.
			_list_btn_2_checkbox_txt = _list_btn_2.FindById<MultilineBitmapTextNode>("checkbox_txt");
			_list_btn_1_checkbox_txt = _list_btn_1.FindById<BitmapTextNode>("checkbox_txt");
			_list_btn_0_checkbox_txt = _list_btn_0.FindById<BitmapTextNode>("checkbox_txt");
			_list_btn_2_check = _list_btn_2.FindById<ControlNode>("check");
			_list_btn_1_check = _list_btn_1.FindById<ControlNode>("check");
			_list_btn_0_check = _list_btn_0.FindById<ControlNode>("check");
			_list_btn_2_mc_sfxButtonSound = _list_btn_2.FindById<SoundNode>("mc_sfxButtonSound");
			_list_btn_1_mc_sfxButtonSound = _list_btn_1.FindById<SoundNode>("mc_sfxButtonSound");
			_list_btn_0_mc_sfxButtonSound = _list_btn_0.FindById<SoundNode>("mc_sfxButtonSound");

			// The base initialization runs only after all fields on this class are assigned.
			base.InitializeComponents();
		}

		#endregion
	}
	#endregion
}
