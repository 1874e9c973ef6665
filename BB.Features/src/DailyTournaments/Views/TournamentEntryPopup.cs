/*
 * Drives the daily tournament entry popup: a countdown timer, a score display, three winner slots,
 * a play button, a results button, a buy-button placeholder and a loading bar. Callers push data
 * in through SetEntryState, SetWinners, SetScore, UpdateCountdown and SetProgress, and switch
 * loading mode on and off. SetEntryState stores the current EntryState, and the two click handlers
 * read it to choose which event to raise. The play button and the buy-button placeholder are shown
 * as alternatives: the placeholder appears in place of play only in the Expired state, and loading
 * mode hides both.
 */
namespace BB.Features.DailyTournaments.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.DailyTournaments.Models;
    using BB.Features.Models.Rewards;
    using BB.Features.User.Avatar;
    using BB.Features.Views.Generic;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;
    using System;

    [SceneResource("builtin/features/tournaments/start", "scene.object")]
    public class TournamentEntryPopup :
        PopupWithFrame<Unit>,
        ITournamentEntryPopup
	{
        readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        /// <summary>
        /// Holds gold, silver and bronze in that order, so index 0 receives the first user passed
        /// to SetWinners.
        /// </summary>
        readonly ITournamentWinnerControl[] _winnerControls;
        readonly ITournamentTimerControl _timer;
        readonly ITournamentScoreControl _score;
        /// <summary>
        /// Starts as Permitted, so a play click before any SetEntryState call raises PlayClicked.
        /// </summary>
        EntryState _state = EntryState.Permitted;
        /// <summary>
        /// Set only by SetBuyButtonView and read through IsBuyButtonCofigured.
        /// </summary>
        bool _isBuyButtonCofigured = false;

        private ButtonNode _info_btn;
        private ControlNode _timer_placeholder;
        private LinearLayoutGroupNode _winners;
        private ControlNode _score_placeholder;
        private ControlNode _status_info;
        private BitmapTextNode _tf_round_end;
        private BitmapTextNode _tf_winners;
        private ButtonNode _button_result;
        private ButtonNode _button_play;
        private ControlNode _button_placeholder;
        private ControlNode _loading;
        private BitmapTextNode _tf_unlock_level;
        private ProgressBarNode _loading_loading;
        private SoundNode _info_btn_mc_sfxButtonSound;
        private SoundNode _button_result_mc_sfxButtonSound;
        private SoundNode _button_play_mc_sfxButtonSound;
        private BitmapTextNode _status_info_tf_result;
        private BitmapTextNode _button_result_tf_result;
        private BitmapTextNode _button_play_tf_result;

        /// <summary>
        /// Every event starts with an empty delegate, so the handlers below can raise them without
        /// a null check.
        /// </summary>
        public event Action OpenRules = delegate { };
        public event Action PlayClicked = delegate { };
        public event Action ElitePlayClicked = delegate { };
        public event Action LevelRestrictedClicked = delegate { };
        public event Action ProcessingClicked = delegate { };
        public event Action ViewPastResultClicked = delegate { };
        public event Action CalculatingPastResultClicked = delegate { };

        public TournamentEntryPopup(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUiFactory uiFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory)
			: base(rootNode, contentManager, uiFactory)
		{
            _avatarViewModelFactory = avatarViewModelFactory;
            _timer = uiFactory.Create<ITournamentTimerControl>(true);
            _score = uiFactory.Create<ITournamentScoreControl>(true);
            // The constructor reads nodes that InitializeComponents resolves, such as
            // _timer_placeholder and _info_btn.
            FramePulse = rootNode.GetFramePulse();

            var b1 = uiFactory.Create<ITournamentWinnerControl>(true).AsBronze();
            var b2 = uiFactory.Create<ITournamentWinnerControl>(true).AsSilver();
            var b3 = uiFactory.Create<ITournamentWinnerControl>(true).AsGold();
            // This array gives the data order used by SetWinners: gold, silver, bronze.
            _winnerControls = new[] { b3, b2, b1 };

            // init
            AddWinnerControl(b2);
            // The layout order is separate from that array: silver, gold and bronze are added to
            // the winners group in that order.
            AddWinnerControl(b3);
            AddWinnerControl(b1);
            _timer_placeholder.AddChild(_timer);
            _score_placeholder.AddChild(_score);

            _info_btn.Clicked += delegate
            {
                OpenRules();
            };
            _button_play.Clicked += OnButtonPlayClicked;
            _button_result.Clicked += OnButtonResultClicked;
            // The placeholder starts hidden. After that, only ShowPlayButton and the loading-mode
            // methods change its visibility.
            _button_placeholder.Hidden = true;

            Title = "Free Daily Tournament";
        }

        public IFramePulse FramePulse { get; }
        public bool IsBuyButtonCofigured => _isBuyButtonCofigured;

        /// <summary>
        /// Only ClosedWhileProcessing raises CalculatingPastResultClicked; every other state,
        /// Expired included, raises ViewPastResultClicked.
        /// </summary>
        void OnButtonResultClicked()
        {
            if (_state == EntryState.ClosedWhileProcessing)
            {
                CalculatingPastResultClicked();
            }
            else
            {
                ViewPastResultClicked();
            }
        }
        void OnButtonPlayClicked()
        {
            // Expired and any unlisted state raise nothing. In the Expired state SetEntryState
            // also hides the button.
            switch (_state)
            {
                case EntryState.Permitted:
                    PlayClicked();
                    break;
                case EntryState.PermittedOnEliteStanding:
                    ElitePlayClicked();
                    break;
                case EntryState.LevelRestricted:
                    LevelRestrictedClicked();
                    break;
                case EntryState.ClosedWhileProcessing:
                    ProcessingClicked();
                    break;
                case EntryState.Expired:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The view is added as a child each time this is called, so a second call adds a second
        /// child. Whether it is visible still depends on ShowPlayButton and loading mode.
        /// </summary>
        public void SetBuyButtonView(IContentView buyButton)
        {
            _button_placeholder.AddChild(buyButton);
            _isBuyButtonCofigured = true;
        }

        public void SetScore(RewardType scoreType, int currentTournamentScore, int currentTournamentRank)
        {
            _score.SetScore(scoreType, currentTournamentScore, currentTournamentRank);
        }

        public void UpdateCountdown(TimeSpan countdown)
        {
            _timer.UpdateCountdown(countdown);
        }

        /// <summary>
        /// Fills at most three slots, in the array's gold, silver, bronze order. With five users
        /// only the first three are shown. With two users, gold and silver are set and bronze keeps
        /// whatever it showed before. An empty array changes nothing.
        /// </summary>
        public void SetWinners(TournamentUserModel[] users)
        {
            var winnersCount = Math.Min(users.Length, _winnerControls.Length);

            for (var i = 0; i < winnersCount; i++)
            {
                SetWinner(_winnerControls[i], users[i]);
            }
        }

        public void SetEntryState(EntryState entryState, TournamentModel model, int roundsLeft, int unlockLevel)
        {
            // SetRewardState below changes the play button's visibility. Saving it here and
            // restoring it afterwards keeps loading mode or an earlier hide in effect; the hide
            // of an earlier Expired state is not kept, so a later state shows the button again.
            var isPlayButtonDisabled = _button_play.Hidden && _state != EntryState.Expired;
            // The state is stored before the visuals change, so a click that arrives afterwards is
            // routed by the new state.
            _state = entryState;

            // Expired has no case here, so the play button keeps its previous visual state and is
            // only hidden at the end.
            switch (entryState)
            {
                case EntryState.Permitted:
                    Button_play_Up();
                    // The text is the count followed by the form Humanizer.ToQuantity picks from
                    // the singular and plural given.
                    _button_play_tf_result.SetText(
                        $"{roundsLeft} {Humanizer.ToQuantity(roundsLeft, "Round Left", "Rounds Left")}");
                    break;
                case EntryState.PermittedOnEliteStanding:
                    Button_play_Up2();
                    break;
                case EntryState.ClosedWhileProcessing:
                    Button_play_Up3();
                    break;
                case EntryState.LevelRestricted:
                    Button_play_Up4();
                    // The unlock level text lives inside the play button, so it is shown through
                    // the button's up4 state.
                    _tf_unlock_level.SetText($"Unlock at Level {unlockLevel}");
                    break;
            }

            // The results button is set on every call. Its player count reads model, so model must
            // not be null unless the state is ClosedWhileProcessing.
            SetResultButtonState(entryState, model);
            SetRewardState(entryState);
            // Example: in loading mode the play button is hidden. A call with Permitted saves
            // true, SetRewardState shows the button, and this line hides it again. Coming from
            // Expired, the saved value is false, so the button is shown.
            _button_play.Hidden = isPlayButtonDisabled || entryState == EntryState.Expired;
        }

        /// <summary>
        /// Both the play button and the buy placeholder are hidden while the loading bar runs.
        /// </summary>
        public void EnableLoadingMode()
        {
            _button_play.Hidden = true;
            _button_placeholder.Hidden = true;
            Loading_Loading();
        }

        public void DisableLoadingMode()
        {
            // Both are unhidden whatever the stored state is. The next SetEntryState call restores
            // the play/placeholder pairing through ShowPlayButton.
            _button_play.Hidden = false;
            _button_placeholder.Hidden = false;
            Loading_Hidden();
        }

        public void SetProgress(float value)
        {
            // The value is passed between the fixed numbers 0 and 1, so progress is given as a
            // fraction, for example 0.5 for half.
            _loading_loading.Numeric.SetValues(0f, value, 1f);
        }

        /// <summary>
        /// Keeps the two nodes mutually exclusive: true shows play and hides the placeholder, and
        /// false does the reverse.
        /// </summary>
        void ShowPlayButton(bool show)
        {
            _button_placeholder.Hidden = show;
            _button_play.Hidden = !show;
        }

        void SetResultButtonState(EntryState state, TournamentModel model)
        {
            // ClosedWhileProcessing uses the up1 look and leaves the player count text untouched.
            if (state == EntryState.ClosedWhileProcessing)
            {
                Button_result_Up1();
            }
            else
            {
                Button_result_Up();
                // The count comes from the size of the global rankings; for example, 12 entries
                // produce the count 12 followed by the form ToQuantity chooses.
                var playersCount = model.Rankings.Global.Count;
                _button_result_tf_result.SetText(
                    $"{playersCount} {Humanizer.ToQuantity(playersCount, "player", "players")}");
            }
        }

        void SetRewardState(EntryState state)
        {
            // Expired shows the status info and swaps the play button for the buy placeholder;
            // every other state restores the default info and shows play.
            if (state == EntryState.Expired)
            {
                Status_info_Show();
                ShowPlayButton(false);
            }
            else
            {
                Status_info_Default();
                ShowPlayButton(true);
            }
        }

        void SetWinner(ITournamentWinnerControl control, TournamentUserModel model)
        {
            control.SetName(model.UserName);
            // The avatar view model is built from the user's avatar and frame id through the
            // injected factory.
            control.SetAvatar(_avatarViewModelFactory.Create(model.Avatar, model.AvatarFrameId));
            control.SetReward(model.Win, model.WinType);
        }

        void AddWinnerControl(ITournamentWinnerControl control)
        {
            // Each winner control is wrapped in a bounds layout element. The element holds the
            // control's content as a child and takes ownership of the control before joining the
            // winners group.
            var elem = new BoundsLayoutElementNode(Game);
            elem.SetContentAsChild(control.Content);
            elem.AddOwnership(control);
            _winners.AddLayoutElementAsChild(elem);
        }

        /// <summary>
        /// Each helper below sends one named event to a node's state machine. Each _Async twin
        /// returns the task from SendEventAsync for the same node and event.
        /// </summary>
        private void Info_btn_Up()
        {
            _info_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Info_btn_Up_Async()
        {
            return SendEventAsync(_info_btn, "up");
        }

        private void Status_info_Default()
        {
            _status_info.StateMachine.SendEvent("default");
        }

        private System.Threading.Tasks.Task Status_info_Default_Async()
        {
            return SendEventAsync(_status_info, "default");
        }

        private void Status_info_Show()
        {
            _status_info.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Status_info_Show_Async()
        {
            return SendEventAsync(_status_info, "show");
        }

        private void Button_result_Up()
        {
            _button_result.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Button_result_Up_Async()
        {
            return SendEventAsync(_button_result, "up");
        }

        private void Button_result_Up1()
        {
            _button_result.StateMachine.SendEvent("up1");
        }

        private System.Threading.Tasks.Task Button_result_Up1_Async()
        {
            return SendEventAsync(_button_result, "up1");
        }

        /// <summary>
        /// SetEntryState chooses among up, up2, up3 and up4 for the Permitted,
        /// PermittedOnEliteStanding, ClosedWhileProcessing and LevelRestricted states respectively.
        /// </summary>
        private void Button_play_Up()
        {
            _button_play.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Button_play_Up_Async()
        {
            return SendEventAsync(_button_play, "up");
        }

        private void Button_play_Up2()
        {
            _button_play.StateMachine.SendEvent("up2");
        }

        private System.Threading.Tasks.Task Button_play_Up2_Async()
        {
            return SendEventAsync(_button_play, "up2");
        }

        private void Button_play_Up3()
        {
            _button_play.StateMachine.SendEvent("up3");
        }

        private System.Threading.Tasks.Task Button_play_Up3_Async()
        {
            return SendEventAsync(_button_play, "up3");
        }

        private void Button_play_Up4()
        {
            _button_play.StateMachine.SendEvent("up4");
        }

        private System.Threading.Tasks.Task Button_play_Up4_Async()
        {
            return SendEventAsync(_button_play, "up4");
        }

        /// <summary>
        /// Loading mode on sends loading, and loading mode off sends hidden.
        /// </summary>
        private void Loading_Hidden()
        {
            _loading.StateMachine.SendEvent("hidden");
        }

        private System.Threading.Tasks.Task Loading_Hidden_Async()
        {
            return SendEventAsync(_loading, "hidden");
        }

        private void Loading_Loading()
        {
            _loading.StateMachine.SendEvent("loading");
        }

        private System.Threading.Tasks.Task Loading_Loading_Async()
        {
            return SendEventAsync(_loading, "loading");
        }

        protected override void InitializeComponents()
        {
            _info_btn = _rootNode
                .FindById<ButtonNode>("info_btn");
            _timer_placeholder = _rootNode
                .FindById<ControlNode>("timer_placeholder");
            _winners = _rootNode
                .FindById<LinearLayoutGroupNode>("winners");
            _score_placeholder = _rootNode
                .FindById<ControlNode>("score_placeholder");
            _status_info = _rootNode
                .FindById<ControlNode>("status_info");
            _tf_round_end = _rootNode
                .FindById<BitmapTextNode>("tf_round_end");
            _tf_winners = _rootNode
                .FindById<BitmapTextNode>("tf_winners");
            _button_result = _rootNode
                .FindById<ButtonNode>("button_result");
            _button_play = _rootNode
                .FindById<ButtonNode>("button_play");
            _button_placeholder = _rootNode
                .FindById<ControlNode>("button_placeholder");
            _loading = _rootNode
                .FindById<ControlNode>("loading");
            // This lookup and the ones after it search inside a parent node rather than the root.
            // That is how the three tf_result labels, which share one id, resolve to separate
            // nodes.
            _tf_unlock_level = _button_play
                .FindById<BitmapTextNode>("tf_unlock_level");
            _loading_loading = _loading
                .FindById<ProgressBarNode>("loading");
            _info_btn_mc_sfxButtonSound = _info_btn
                .FindById<SoundNode>("mc_sfxButtonSound");
            _button_result_mc_sfxButtonSound = _button_result
                .FindById<SoundNode>("mc_sfxButtonSound");
            _button_play_mc_sfxButtonSound = _button_play
                .FindById<SoundNode>("mc_sfxButtonSound");
            _status_info_tf_result = _status_info
                .FindById<BitmapTextNode>("tf_result");
            _button_result_tf_result = _button_result
                .FindById<BitmapTextNode>("tf_result");
            _button_play_tf_result = _button_play
                .FindById<BitmapTextNode>("tf_result");
            // The base call comes last, after every field is assigned.
            base.InitializeComponents();
        }
	}
}
