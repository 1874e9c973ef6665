/*
 * Shows the daily tournament result popup, which holds a countdown timer, a score and rank panel,
 * a play button, a return button and a slot for a buy button. The timer and score controls are
 * created through the UI factory and placed in their placeholders, and their updates are passed
 * straight through to them. SetEntryState stores the entry state, sets the play button's visual
 * state and label, and switches between the play button and the buy-button slot. Play clicks are
 * then sent to one of three events according to the stored state.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DailyTournaments.Models;
using BB.Features.Models.Rewards;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.DailyTournaments.Views
{
    [SceneResource("builtin/features/tournaments/start", "result.object")]
    public class TournamentResultPopup : PopupWithFrame<Unit>, ITournamentResultPopup
    {
        private readonly ITournamentTimerControl _timer;
        private readonly ITournamentScoreControl _score;

        /// <summary>
        /// Last state given to SetEntryState. OnButtonPlayClicked reads it to choose which event to
        /// raise.
        /// </summary>
        private EntryState _state;
        /// <summary>
        /// Set once a buy button view is added and never cleared by this class.
        /// </summary>
        private bool _isBuyButtonCofigured;

        private ControlNode _status_info;
        private ControlNode _timer_placeholder;
        private ControlNode _score_placeholder;
        private ButtonNode _button_return;
        private ButtonNode _button_play;
        private ControlNode _button_placeholder;
        private BitmapTextNode _status_info_tf_result;
        private BitmapTextNode _button_play_tf_result;
        private SoundNode _button_return_mc_sfxButtonSound;
        private SoundNode _button_play_mc_sfxButtonSound;

        public IFramePulse FramePulse { get; }

        public bool IsBuyButtonCofigured => _isBuyButtonCofigured;

        /// <summary>
        /// Each event starts with a no-op handler, so the click handlers can invoke it with no
        /// subscriber.
        /// </summary>
        public event Action ReturnToLobbyClicked = () => { };
        public event Action PlayClicked = () => { };
        public event Action ElitePlayClicked = () => { };
        public event Action ProcessingClicked = () => { };

        public TournamentResultPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            HideCloseButton();
            Title = "Daily Tournament Result";

            FramePulse = NodeUtils.GetFramePulse(rootNode);
            // The timer and score controls are placed inside the scene's placeholders, so their
            // position comes from the scene layout.
            _timer = uiFactory.Create<ITournamentTimerControl>(true);
            _score = uiFactory.Create<ITournamentScoreControl>(true);

            _timer_placeholder.AddChild(_timer);
            _score_placeholder.AddChild(_score);
            
            _button_play.Clicked += OnButtonPlayClicked;
            _button_return.Clicked += () => ReturnToLobbyClicked();

            // The buy-button slot starts hidden. SetRewardState shows it only for the Expired
            // state.
            _button_placeholder.Hidden = true;
        }

        /// <summary>
        /// Adds the view to the slot without showing it. Its visibility depends on the entry state.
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
        /// Permitted also writes the rounds-left label, passing a singular and a plural wording to
        /// Humanizer. Expired and any other state leave the play button's visual state unchanged,
        /// but SetRewardState still runs for every state.
        /// </summary>
        public void SetEntryState(EntryState entryState, int roundsLeft)
        {
            _state = entryState;

            switch (entryState)
            {
                case EntryState.Permitted:
                    Button_play_Up_2();
                    
                    // Example: a roundsLeft of 3 gives "3 " followed by the wording that Humanizer
                    // picks for a count of 3.
                    _button_play_tf_result.SetText($"{roundsLeft} {Humanizer.ToQuantity(roundsLeft, "Round Left", "Rounds Left")}");

                    break;

                case EntryState.PermittedOnEliteStanding:
                    Button_play_Up();
                    break;

                case EntryState.ClosedWhileProcessing:
                    Button_play_Up_1();
                    break;
            }

            SetRewardState(entryState);
        }

        /// <summary>
        /// The buy-button slot and the play button are always set opposite to each other: showing
        /// one hides the other.
        /// </summary>
        private void ShowPlayButton(bool show)
        {
            _button_placeholder.Hidden = show;
            _button_play.Hidden = !show;
        }

        private void SetRewardState(EntryState state)
        {
            // Only Expired shows the status info and swaps the play button for the buy-button
            // slot. Every other state restores the default status and the play button.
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

        /// <summary>
        /// Expired and any other state not listed here raise no event when play is clicked.
        /// </summary>
        private void OnButtonPlayClicked()
        {
            switch (_state)
            {
                case EntryState.PermittedOnEliteStanding:
                    ElitePlayClicked();
                    break;

                case EntryState.Permitted:
                    PlayClicked();
                    break;

                case EntryState.ClosedWhileProcessing:
                    ProcessingClicked();
                    break;
            }
        }

        #region Node controls

        private void Status_info_Default()
        {
            _status_info.StateMachine.SendEvent("default");
        }

        private Task Status_info_Default_Async()
        {
            return SendEventAsync(_status_info, "default");
        }
        private void Status_info_Show()
        {
            _status_info.StateMachine.SendEvent("show");
        }

        private Task Status_info_Show_Async()
        {
            return SendEventAsync(_status_info, "show");
        }
        private void Button_return_Up()
        {
            _button_return.StateMachine.SendEvent("up");
        }

        private Task Button_return_Up_Async()
        {
            return SendEventAsync(_button_return, "up");
        }
        private void Button_play_Up()
        {
            _button_play.StateMachine.SendEvent("up");
        }

        private Task Button_play_Up_Async()
        {
            return SendEventAsync(_button_play, "up");
        }
        private void Button_play_Up_1()
        {
            _button_play.StateMachine.SendEvent("up1");
        }

        private Task Button_play_Up_1_Async()
        {
            return SendEventAsync(_button_play, "up1");
        }
        private void Button_play_Up_2()
        {
            _button_play.StateMachine.SendEvent("up2");
        }

        private Task Button_play_Up_2_Async()
        {
            return SendEventAsync(_button_play, "up2");
        }
        #endregion

        /// <summary>
        /// Nodes are looked up by id. Each button's label and sound are searched inside that
        /// button, so the repeated "tf_result" and "mc_sfxButtonSound" ids resolve to separate
        /// nodes.
        /// </summary>
        protected override void InitializeComponents()
        {
            _status_info = _rootNode.FindById<ControlNode>("status_info");
            _timer_placeholder = _rootNode.FindById<ControlNode>("timer_placeholder");
            _score_placeholder = _rootNode.FindById<ControlNode>("score_placeholder");
            _button_return = _rootNode.FindById<ButtonNode>("button_return");
            _button_play = _rootNode.FindById<ButtonNode>("button_play");
            _button_placeholder = _rootNode.FindById<ControlNode>("button_placeholder");
            _status_info_tf_result = _status_info.FindById<BitmapTextNode>("tf_result");
            _button_play_tf_result = _button_play.FindById<BitmapTextNode>("tf_result");
            _button_return_mc_sfxButtonSound = _button_return.FindById<SoundNode>("mc_sfxButtonSound");
            _button_play_mc_sfxButtonSound = _button_play.FindById<SoundNode>("mc_sfxButtonSound");

            base.InitializeComponents();
        }
    }
}
