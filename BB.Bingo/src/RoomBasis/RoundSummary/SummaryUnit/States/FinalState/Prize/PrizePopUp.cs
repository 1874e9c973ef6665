using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.RoundResults.View.Components;
using BB.Features.Utils;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.ResourceManager.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState.Prize
{
    /// <summary>
    /// Prize popup loaded from the bound scene resource. It is set up by the fluent With and For
    /// methods, each of which returns the popup itself, and is then shown. Every visual change is a
    /// named event sent to the state machine of a child node found in InitializeComponents. On show
    /// it pushes the progress into the summary view's points component, resets the prize states to
    /// empty and awaits "play" before finishing base OnShowed. Hiding resets the prize states to
    /// empty again. The collect button closes the popup with Collect.
    /// </summary>
    [SceneResource("builtin/bingo/round_summary", "prize.object")]
    internal class PrizePopUp : Popup<PrizePopUpResult>, IPrizePopUp
    {
        private IRoomPointsViewComponent _prizeViewComponent;
        private CityProgressModel _summaryProgress;
        private ControlNode _prize_states;
        private ControlNode _note_states;
        private ControlNode _icon_states;
        private ContainerNode _start_ph;
        private ControlNode _icon_text_states;
        private ButtonNode _collect_btn;
        private IReadOnlyCollection<SpriteNode> _prize_states_mcStar;
        private BitmapTextNode _note_txt;
        private BitmapTextNode _reward_amount;
        private SoundNode _mc_sfxButtonSound;
        
        /// <summary>
        /// _collect_btn is set in InitializeComponents, so this body needs that method to have run
        /// during base construction.
        /// </summary>
        public PrizePopUp(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _collect_btn.Clicked += OnCollectButtonsClicked;
            // Enter also triggers collect when the keyboard settings turn on Enter handling.
            _collect_btn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }
        
        #region Widget panel impl
        public IPrizePopUp WithBingoRoundReward()
        {
            Icon_states_BingoRound();
            Icon_text_states_BingoRound();
            return this;
        }

        public IPrizePopUp WithCreditsReward(string amount)
        {
            Icon_states_Credits();
            Icon_text_states_Credits();
            _reward_amount.SetText(amount);
            return this;
        }

        public IPrizePopUp WithFreeRoundNote(bool show)
        {
            if (show)
            {
                Note_states_On();
            }
            else
            {
                Note_states_Off();
            }
            return this;
        }

        /// <summary>
        /// This must be called before showing, because OnShowed reads _prizeViewComponent. It moves
        /// the prize states to the reward's world position, converted into the popup's local space.
        /// </summary>
        public IPrizePopUp ForRoundSummaryView(IRoundSummaryView view)
        {
            _prizeViewComponent = view.GetComponent<IRoomPointsViewComponent>();
            _prize_states.TransformModel.Position = Content.CalculateWorldToLocal(_prizeViewComponent.RewardPosition);
            return this;
        }

        /// <summary>
        /// This must also be called before showing, because OnShowed reads its Points and
        /// PointsToLevel.
        /// </summary>
        public IPrizePopUp WithSummaryProgress(CityProgressModel progress)
        {
            _summaryProgress = progress;
            return this;
        }

        #endregion
        
        protected override async void OnShowed()
        {
            _prizeViewComponent.SetProgress(_summaryProgress.Points, _summaryProgress.PointsToLevel);
            // The prize states are reset to empty before "play", so the animation always starts
            // from the same state. Awaiting it delays base.OnShowed until the play event's task
            // completes.
            Prize_states_Empty();
            await Prize_states_Play_Async();
            base.OnShowed();
        }
        
        protected override void OnHiding()
        {
            Prize_states_Empty();
            base.OnHiding();
        }

        private void OnCollectButtonsClicked()
        {
            DoClose(PrizePopUpResult.Collect);
        }
       
        #region Extension Methods



        /// <summary>
        /// Each pair sends the same event: the plain form only sends it, and the _Async form
        /// returns the task from SendEventAsync so the caller can wait for it.
        /// </summary>
        private void Prize_states_Empty()
        {
            _prize_states.StateMachine.SendEvent("empty");
        }
        
        private Task Prize_states_Empty_Async()
        {
            return SendEventAsync(_prize_states ,"empty");
        }
        
        private void Prize_states_Play()
        {
            _prize_states.StateMachine.SendEvent("play");
        }
        
        private Task Prize_states_Play_Async()
        {
            return SendEventAsync(_prize_states ,"play");
        }
        
        private void Note_states_On()
        {
            _note_states.StateMachine.SendEvent("on");
        }
        
        private Task Note_states_On_Async()
        {
            return SendEventAsync(_note_states ,"on");
        }
        
        private void Note_states_Off()
        {
            _note_states.StateMachine.SendEvent("off");
        }
        
        private Task Note_states_Off_Async()
        {
            return SendEventAsync(_note_states ,"off");
        }
        
        private void Icon_states_BingoRound()
        {
            _icon_states.StateMachine.SendEvent("bingo_round");
        }
        
        private Task Icon_states_BingoRound_Async()
        {
            return SendEventAsync(_icon_states ,"bingo_round");
        }
        
        private void Icon_states_Credits()
        {
            _icon_states.StateMachine.SendEvent("credits");
        }
        
        private Task Icon_states_Credits_Async()
        {
            return SendEventAsync(_icon_states ,"credits");
        }
        
        private void Icon_text_states_BingoRound()
        {
            _icon_text_states.StateMachine.SendEvent("bingo_round");
        }
        
        private Task Icon_text_states_BingoRound_Async()
        {
            return SendEventAsync(_icon_text_states ,"bingo_round");
        }
        
        private void Icon_text_states_Credits()
        {
            _icon_text_states.StateMachine.SendEvent("credits");
        }
        
        private Task Icon_text_states_Credits_Async()
        {
            return SendEventAsync(_icon_text_states ,"credits");
        }
        
        private void Collect_btn_Up()
        {
            _collect_btn.StateMachine.SendEvent("up");
        }
        
        private Task Collect_btn_Up_Async()
        {
            return SendEventAsync(_collect_btn ,"up");
        }
        #endregion

        /// <summary>
        /// Every node is found under prize_states. note_txt is inside note_states, reward_amount is
        /// inside icon_text_states, and the button sound is inside collect_btn. The base runs last.
        /// </summary>
        protected override void InitializeComponents()
        {
            _prize_states = _rootNode.FindById<ControlNode>("prize_states");
            _note_states = _prize_states.FindById<ControlNode>("note_states");
            _icon_states = _prize_states.FindById<ControlNode>("icon_states");
            _start_ph = _prize_states.FindById<ContainerNode>("start_ph");
            _icon_text_states = _prize_states.FindById<ControlNode>("icon_text_states");
            _collect_btn = _prize_states.FindById<ButtonNode>("collect_btn");
            // Gathers every node with the id mcStar under prize_states, not just the first one.
            _prize_states_mcStar = _prize_states.FindAllById<SpriteNode>("mcStar");
            _note_txt = _note_states.FindById<BitmapTextNode>("note_txt");
            _reward_amount = _icon_text_states.FindById<BitmapTextNode>("reward_amount");
            _mc_sfxButtonSound = _collect_btn.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
