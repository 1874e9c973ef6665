/*
 * Shows a paged tournament ranking popup with a global tab and a friends tab, the player's own
 * result row, and up/down buttons that step through pages of eight. The popup never loads rows
 * itself: Initialize, the tab clicks and the page buttons all go through CallRequestData, which
 * raises RequestData with an item offset, a page size and the active filter. Rows arrive later
 * through SetData, and the player's row through SetMe. A Paginator holds the current offset and
 * the total, and the last page seen on each tab is kept so that switching tabs returns to it.
 * ShowLoading blocks input until the handle it returns is disposed, and visual states are switched
 * by sending named events to the nodes' state machines.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Models;
using BB.Features.Infra;
using BB.Features.Models.Rewards;
using BB.Features.Overlays.Views;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.DailyTournaments.Views
{
    [SceneResource("builtin/features/tournaments/rankings", "scene.object")]
    public class TournamentPastResultPopup : PopupWithFrame<Unit>, ITournamentPastResultPopup
    {
        /// <summary>
        /// Rows per page, and the divisor CallRequestData uses to turn an item offset into a page
        /// index.
        /// </summary>
        public const int PageSize = 8;

        /// <summary>
        /// Starts with an empty handler so CallRequestData can raise it safely when nothing has
        /// subscribed. The arguments are the start offset, the page size and the filter.
        /// </summary>
        public event Action<int, int, RankingFilter> RequestData = (a, b, c) => { };

        private const string TotalPlayersFormat = "Total Players: {0}";

        private readonly Paginator _paginator;
        private readonly IUserAvatarView _avatarView;
        private readonly TableNode _tableNode;
        /// <summary>
        /// Tab whose data is shown; it decides which page field CallRequestData updates and which
        /// empty-list message SetupTitle picks.
        /// </summary>
        private RankingFilter _activeFilter;
        /// <summary>
        /// Page index last requested on each tab, so returning to a tab reopens that page instead
        /// of the first.
        /// </summary>
        private int _globalPage;
        private int _friendsPage;
        /// <summary>
        /// Set through SetCanOpenFriendsTabValidator and awaited on every friends-tab click, so it
        /// must be set before that tab can be clicked.
        /// </summary>
        private Func<Task<bool>> _canOpenFriendsTab;

        private ControlNode _tournament_past_result_popup;
        private ButtonNode _tab_1;
        private ButtonNode _tab_2;
        private ControlNode _frame_placeholder;
        private ControlNode _rewards;
        private ControlNode _rewards_win;
        private ControlNode _text_cont;
        private ControlNode _players;
        private ButtonNode _down_button;
        private ButtonNode _up_button;
        private ControlNode _shadow;
        private ControlNode _loading_placeholder;
        private BitmapTextNode _tf_total_players;
        private BitmapTextNode _tf_ranking;
        private BitmapTextNode _tf_score;
        private BitmapTextNode _tf_win;
        private SoundNode _tab_1_mc_sfxButtonSound;
        private SoundNode _tab_2_mc_sfxButtonSound;
        private SoundNode _down_button_mc_sfxButtonSound;
        private SoundNode _up_button_mc_sfxButtonSound;

        public TournamentPastResultPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IUserAvatarViewFactory avatarViewFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            // The node fields are used straight after the base call, so InitializeComponents must
            // already have filled them in by this point.
            _paginator = new Paginator();

            _up_button.Clicked += UpButtonOnClicked;
            _down_button.Clicked += DownButtonOnClicked;
            _tab_1.Clicked += GlobalTabOnClicked;
            _tab_2.Clicked += FriendsTabOnClicked;

            FramePulse = rootNode.GetFramePulse();

            _tf_ranking.SetText(string.Empty);
            _tf_score.SetText(string.Empty);
            _tf_win.SetText(string.Empty);
            // Shows zero players until SetData supplies the real total.
            _tf_total_players.SetText(string.Format(TotalPlayersFormat, 0));

            var loadingView = uiFactory.Create<ILoadingView>(true);
            _loading_placeholder.AddChild(loadingView);
            loadingView.AsSpinner("Loading Game Data...");
            // The spinner is built once here and afterwards only toggled by ShowLoading and
            // HideLoading.
            _loading_placeholder.Hidden = true;

            _avatarView = avatarViewFactory.Create(_frame_placeholder.BoundingRect.Size());
            _frame_placeholder.AddChild(_avatarView);

            // The table fills the players area: its viewport and touch area match that node's
            // bounds, and its rows are bound through RankedUserBinding.
            _tableNode = new TableNode(Game, new RankedUserBinding(uiFactory));
            _tableNode.ViewportSize = _players.BoundingRect.Size();
            _tableNode.TouchableArea = _players.BoundingRect;
            _tableNode.DefaultColumnResizeMode = ResizeMode.Fit;
            _tableNode.DefaultRowResizeMode = ResizeMode.Fit;
            _players.AddChild(_tableNode);

            // Sets the initial up/down button states from the newly created paginator.
            UpdateNavigationButtons();
        }

        public IFramePulse FramePulse { get; }

        /// <summary>
        /// Prepares the popup for one tournament and asks for its first page. Only Global and
        /// Friends are accepted; any other filter throws NotSupportedException after the filter and
        /// avatar have already been stored.
        /// </summary>
        public void Initialize(UserAvatarViewModel avatarModel, RewardType scoreType, RankingFilter filter)
        {
            _activeFilter = filter;
            _avatarView.ViewModel = avatarModel;

            switch (filter)
            {
                case RankingFilter.Global:
                    Tab_1_Active();
                    Tab_2_Up();
                    break;
                case RankingFilter.Friends:
                    Tab_2_Active();
                    Tab_1_Up();
                    break;
                default:
                    throw new NotSupportedException(filter.ToString());
            }

            // Made visible first so that a later call with Coins or Credits shows the icon again
            // after an unknown score type hid it.
            _rewards.Visible = true;

            switch (scoreType)
            {
                case RewardType.Coins:
                    Rewards_Coin();
                    break;
                case RewardType.Credits:
                    Rewards_Credit();
                    break;
                default:
                    _rewards.Visible = false;
                    break;
            }

            // Sets a total of a single page, which stands until SetData reports the real total.
            _paginator.SetParams(PageSize, PageSize);
            CallRequestData();
        }

        /// <summary>
        /// Fills the player's own result row. A null or empty UserId means the player has no
        /// ranking, which is shown as Unranked with zero score, zero win and the credit icon.
        /// </summary>
        public void SetMe(TournamentUserModel user)
        {
            if (string.IsNullOrEmpty(user.UserId))
            {
                _tf_ranking.SetText("Unranked");
                _tf_score.SetText("0");
                _tf_win.SetText("0");

                Rewards_win_Credit();
            }
            else
            {
                // Rank is shown as a comma-grouped ordinal. The win icon shows coins only for
                // RewardType.Coins, and every other type shows credits.
                _tf_ranking.SetText(user.Rank.ToOrdinal(n => n.ToCommaSeparatedString()));
                _tf_score.SetText(user.Score.ToCommaSeparatedString());
                _tf_win.SetText(user.Win.ToCommaSeparatedString());

                if (user.WinType == RewardType.Coins)
                {
                    Rewards_win_Coin();
                }
                else
                {
                    Rewards_win_Credit();
                }
            }
        }

        /// <summary>
        /// Applies one page of rows returned for a request. The total fills the label and also
        /// becomes the paginator total, so the up/down buttons are refreshed right after. When
        /// users has no entries, the title switches to the empty message for the active tab.
        /// </summary>
        public void SetData(TournamentUserViewModel[] users, int total)
        {
            _tf_total_players.SetText(string.Format(TotalPlayersFormat, total.ToCommaSeparatedString()));

            _paginator.SetParams(PageSize, total);
            UpdateNavigationButtons();

            SetupTitle(users.IsNullOrEmpty());

            _tableNode.DataModel = new TableModel<TournamentUserViewModel>(PageSize, 1, users);
        }

        public void SetCanOpenFriendsTabValidator(Func<Task<bool>> validate)
        {
            _canOpenFriendsTab = validate;
        }

        public void HideTabs()
        {
            _tab_1.Hidden = true;
            _tab_2.Hidden = true;
        }

        /// <summary>
        /// Shows the spinner and the shadow, blocks both tabs and both page buttons, and resets the
        /// title. Disposing the returned handle calls HideLoading, which undoes everything except
        /// the title.
        /// </summary>
        public IDisposable ShowLoading()
        {
            _loading_placeholder.Hidden = false;
            Shadow_Show();

            _tab_1.BlockEvents = true;
            _tab_2.BlockEvents = true;
            _up_button.BlockEvents = true;
            _down_button.BlockEvents = true;

            Text_cont_Default();

            return new DisposableSource(HideLoading);
        }

        private void HideLoading()
        {
            _loading_placeholder.Hidden = true;
            Shadow_Hide();

            _tab_1.BlockEvents = false;
            _tab_2.BlockEvents = false;
            _up_button.BlockEvents = false;
            _down_button.BlockEvents = false;
        }

        /// <summary>
        /// Each button goes to its up state when the paginator can move in that direction, and to
        /// locked otherwise.
        /// </summary>
        private void UpdateNavigationButtons()
        {
            if (_paginator.CanShowPrevious)
            {
                Up_button_Up();
            }
            else
            {
                Up_button_Locked();
            }

            if (_paginator.CanShowNext)
            {
                Down_button_Up();
            }
            else
            {
                Down_button_Locked();
            }
        }

        /// <summary>
        /// An empty page shows a tab-specific message: the friends text for Friends and the global
        /// text for anything else. A non-empty page shows the column title layout.
        /// </summary>
        private void SetupTitle(bool isEmpty)
        {
            if (isEmpty)
            {
                if (_activeFilter == RankingFilter.Friends)
                {
                    Text_cont_Friends();
                }
                else
                {
                    Text_cont_Global();
                }
            }
            else
            {
                Text_cont_LayoutTitle();
            }
        }

        /// <summary>
        /// Declared async void so it can serve as a Clicked handler. The tab changes only when the
        /// validator returns true; otherwise nothing happens.
        /// </summary>
        private async void FriendsTabOnClicked()
        {
            if (await _canOpenFriendsTab())
            {
                Tab_2_Active();
                Tab_1_Up();

                _activeFilter = RankingFilter.Friends;
                // Sets the total just large enough to cover the remembered page so that GoToPage
                // can reach it. For example, with _friendsPage 2 the total is 24, which is three
                // pages of eight. SetData later replaces it with the real total.
                _paginator.SetParams(PageSize, PageSize * (_friendsPage + 1));
                _paginator.GoToPage(_friendsPage);
                CallRequestData();
            }
        }

        private void GlobalTabOnClicked()
        {
            Tab_1_Active();
            Tab_2_Up();

            _activeFilter = RankingFilter.Global;
            // Restores the remembered page in the same way as the friends tab, using _globalPage.
            _paginator.SetParams(PageSize, PageSize * (_globalPage + 1));
            _paginator.GoToPage(_globalPage);
            CallRequestData();
        }

        private void DownButtonOnClicked()
        {
            // Moves one page and refreshes the buttons before requesting, so the buttons reflect
            // the new position while the data loads.
            _paginator.Next();
            UpdateNavigationButtons();
            CallRequestData();
        }

        private void UpButtonOnClicked()
        {
            _paginator.Previous();
            UpdateNavigationButtons();
            CallRequestData();
        }

        /// <summary>
        /// Treats the paginator's Current as an item offset. With Current 16 and PageSize 8, the
        /// page is 2; that page is stored for the active tab, and RequestData receives (16, page
        /// size, filter).
        /// </summary>
        private void CallRequestData()
        {
            var start = (int) _paginator.Current;
            var page = start / PageSize;

            if (_activeFilter == RankingFilter.Friends)
            {
                _friendsPage = page;
            }
            else
            {
                _globalPage = page;
            }

            RequestData(start, _paginator.PageSize, _activeFilter);
        }

        /// <summary>
        /// Each helper from here sends one named event to a node's state machine, and its _Async
        /// twin returns the Task from SendEventAsync for the same event.
        /// </summary>
        private void Tab_1_Active()
        {
            _tab_1.StateMachine.SendEvent("active");
        }

        private Task Tab_1_Active_Async()
        {
            return SendEventAsync(_tab_1, "active");
        }

        private void Tab_1_Up()
        {
            _tab_1.StateMachine.SendEvent("up");
        }

        private Task Tab_1_Up_Async()
        {
            return SendEventAsync(_tab_1, "up");
        }

        private void Tab_2_Up()
        {
            _tab_2.StateMachine.SendEvent("up");
        }

        private Task Tab_2_Up_Async()
        {
            return SendEventAsync(_tab_2, "up");
        }

        private void Tab_2_Active()
        {
            _tab_2.StateMachine.SendEvent("active");
        }

        private Task Tab_2_Active_Async()
        {
            return SendEventAsync(_tab_2, "active");
        }

        private void Rewards_Coin()
        {
            _rewards.StateMachine.SendEvent("coin");
        }

        private Task Rewards_Coin_Async()
        {
            return SendEventAsync(_rewards, "coin");
        }

        private void Rewards_Credit()
        {
            _rewards.StateMachine.SendEvent("credit");
        }

        private Task Rewards_Credit_Async()
        {
            return SendEventAsync(_rewards, "credit");
        }

        private void Rewards_win_Coin()
        {
            _rewards_win.StateMachine.SendEvent("coin");
        }

        private Task Rewards_win_Coin_Async()
        {
            return SendEventAsync(_rewards_win, "coin");
        }

        private void Rewards_win_Credit()
        {
            _rewards_win.StateMachine.SendEvent("credit");
        }

        private Task Rewards_win_Credit_Async()
        {
            return SendEventAsync(_rewards_win, "credit");
        }

        private void Text_cont_Default()
        {
            _text_cont.StateMachine.SendEvent("default");
        }

        private Task Text_cont_Default_Async()
        {
            return SendEventAsync(_text_cont, "default");
        }

        private void Text_cont_Global()
        {
            _text_cont.StateMachine.SendEvent("global");
        }

        private Task Text_cont_Global_Async()
        {
            return SendEventAsync(_text_cont, "global");
        }

        private void Text_cont_Friends()
        {
            _text_cont.StateMachine.SendEvent("friends");
        }

        private Task Text_cont_Friends_Async()
        {
            return SendEventAsync(_text_cont, "friends");
        }

        private void Text_cont_LayoutTitle()
        {
            _text_cont.StateMachine.SendEvent("layout_title");
        }

        private Task Text_cont_LayoutTitle_Async()
        {
            return SendEventAsync(_text_cont, "layout_title");
        }

        private void Down_button_Up()
        {
            _down_button.StateMachine.SendEvent("up");
        }

        private Task Down_button_Up_Async()
        {
            return SendEventAsync(_down_button, "up");
        }

        private void Down_button_Locked()
        {
            _down_button.StateMachine.SendEvent("locked");
        }

        private Task Down_button_Locked_Async()
        {
            return SendEventAsync(_down_button, "locked");
        }

        private void Up_button_Locked()
        {
            _up_button.StateMachine.SendEvent("locked");
        }

        private Task Up_button_Locked_Async()
        {
            return SendEventAsync(_up_button, "locked");
        }

        private void Up_button_Up()
        {
            _up_button.StateMachine.SendEvent("up");
        }

        private Task Up_button_Up_Async()
        {
            return SendEventAsync(_up_button, "up");
        }

        private void Shadow_Hide()
        {
            _shadow.StateMachine.SendEvent("hide");
        }

        private Task Shadow_Hide_Async()
        {
            return SendEventAsync(_shadow, "hide");
        }

        private void Shadow_Show()
        {
            _shadow.StateMachine.SendEvent("show");
        }

        private Task Shadow_Show_Async()
        {
            return SendEventAsync(_shadow, "show");
        }

        /// <summary>
        /// Resolves the scene nodes by id, taking each tab and page-button sound from inside its
        /// own button, then lets the base class finish. The constructor's use of these fields
        /// depends on this having run first.
        /// </summary>
        protected override void InitializeComponents()
        {
            _tournament_past_result_popup = _rootNode.FindById<ControlNode>("tournament_past_result_popup");
            _tab_1 = _tournament_past_result_popup.FindById<ButtonNode>("tab_1");
            _tab_2 = _tournament_past_result_popup.FindById<ButtonNode>("tab_2");
            _frame_placeholder = _tournament_past_result_popup.FindById<ControlNode>("frame_placeholder");
            _rewards = _tournament_past_result_popup.FindById<ControlNode>("rewards");
            _rewards_win = _tournament_past_result_popup.FindById<ControlNode>("rewards_win");
            _text_cont = _tournament_past_result_popup.FindById<ControlNode>("text_cont");
            _players = _tournament_past_result_popup.FindById<ControlNode>("players");
            _down_button = _tournament_past_result_popup.FindById<ButtonNode>("down_button");
            _up_button = _tournament_past_result_popup.FindById<ButtonNode>("up_button");
            _shadow = _tournament_past_result_popup.FindById<ControlNode>("shadow");
            _loading_placeholder = _tournament_past_result_popup.FindById<ControlNode>("loading_placeholder");
            _tf_total_players = _tournament_past_result_popup.FindById<BitmapTextNode>("tf_total_players");
            _tf_ranking = _tournament_past_result_popup.FindById<BitmapTextNode>("tf_ranking");
            _tf_score = _tournament_past_result_popup.FindById<BitmapTextNode>("tf_score");
            _tf_win = _tournament_past_result_popup.FindById<BitmapTextNode>("tf_win");
            _tab_1_mc_sfxButtonSound = _tab_1.FindById<SoundNode>("mc_sfxButtonSound");
            _tab_2_mc_sfxButtonSound = _tab_2.FindById<SoundNode>("mc_sfxButtonSound");
            _down_button_mc_sfxButtonSound = _down_button.FindById<SoundNode>("mc_sfxButtonSound");
            _up_button_mc_sfxButtonSound = _up_button.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
