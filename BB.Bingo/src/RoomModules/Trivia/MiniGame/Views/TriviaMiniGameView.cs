/*
 * Drives a trivia mini-game screen. InitializeComponents looks up its named scene nodes, and
 * public methods then stage the question, answer buttons, tier, reward amounts and timer for a
 * caller to show. Question text, picture and buttons are only stored by the Set methods; they
 * reach the scene when ShowQuestion or OnShowing attaches them. Results, tier changes and popups
 * are events sent to control nodes' state machines. The async variants return tasks from
 * SendEventAsync that callers can await. Clearing detaches the picture and buttons, empties the
 * text and returns the question state to default; disposal clears the question the same way before
 * base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Bingo.Common.Actions;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "minigame.object")]
    internal class TriviaMiniGameView : BingoMiniGameViewBase, ITriviaMiniGameView
    {
        /// <summary>
        /// Fixed text for a wrong answer. A correct answer instead shows the description its caller
        /// passes in.
        /// </summary>
        private const string WrongAnswerDescriptionText = "Try again next time";
        /// <summary>
        /// Used by both hint flows: show the popup, wait this many milliseconds on Game.FramePulse,
        /// then hide it.
        /// </summary>
        private const int ShowHintDelayMs               = 2000;
        /// <summary>
        /// Duration handed to FadeInAction in ShowAnimatedAsync.
        /// </summary>
        private const int ShowDuration                  = 350;

        /// <summary>
        /// Indexed by tier number minus one. Tier 1 maps to index 0, which has no animation; tiers
        /// 2 and 3 map to the tier_1 and tier_2 state events. Any tier outside 1..3 throws
        /// IndexOutOfRangeException in SetTier and ShowChangeTierAnimationAsync.
        /// </summary>
        private readonly TierAnimator[] _tiersAnimators;

               /// <summary>
               /// Cancelled in OnDispose after the question is cleared.
               /// </summary>
               private readonly CancellationTokenSource _disposeTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Null means the question has no picture, so the question state uses show_wo_pic instead
        /// of show_with_pic.
        /// </summary>
        private          IContentView                   _questionView;
        /// <summary>
        /// Milliseconds; stored by SetQuestionTime and read by the timer text, TimerDurationMs and
        /// ShowTimeWarningAsync.
        /// </summary>
        private          int                            _questionTimeMs;
        private          string                         _questionText;

              #region Components
        private ControlNode             _minigame;
        private RenderStatesNode        _minigame_screen;
        private ControlNode             _question_states;
        private LayoutGroupNode         _btns;
        private ControlNode             _tier_states;
        private ContainerNode           _indicators_ph;
        private ControlNode             _amount_promo;
        private BitmapTextNode          _amount_txt;
        private ContainerNode           _big_reward_ph;
        private ContainerNode           _fly_in_ph;
        private ContainerNode           _fly_path_point;
        private ContainerNode           _timer;
        private ControlNode             _small_popup;
        private ContainerNode           _promotimer_ph;
        private MultilineTtfTextNode2   _question_txt;
        private ContainerNode           _pic_ph;
        private ContainerNode           _result_description_holder_correct;
        private ContainerNode           _result_description_holder_wrong;
        private BitmapTextNode          _amount_old_txt;
        private ProgressBarNode         _timer_progress;
        private BitmapTextNode          _timer_txt;
        private MultilineTtfTextNode2   _popup_txt;
        private BitmapTextNode          _jackpot_txt;
        private BitmapTextNode          _small_popup_amount_txt;
        private SpriteNode              _reward_ph;
        private MultilineTtfTextNode    _result_description_holder_correct_result_description_txt;
        private MultilineTtfTextNode    _result_description_holder_wrong_result_description_txt;
        #endregion


        /// <summary>
        /// The root is wrapped using the ids minigame and minigame_screen, which are the same ids
        /// InitializeComponents resolves as the top two levels.
        /// </summary>
        public TriviaMiniGameView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen", true), contentManager)
        {
            // The first entry's animated step is an already completed task, so moving to the
            // lowest tier plays nothing.
            _tiersAnimators =  new TierAnimator[]
            {
            new TierAnimator(Tier_states_Tier0, () => Task.CompletedTask),
            new TierAnimator(Tier_states_Tier1, Tier_states_Tier1Anim_Async),
            new TierAnimator(Tier_states_Tier2, Tier_states_Tier2Anim_Async)
            };



            // Runs before anything is staged, so AnswersButtons is null and no picture is removed;
            // it only empties the question text and sends the default question event.
            ClearQuestion();
        }

        private bool AnswersButtonsLoaded => AnswersButtons != null;
        private bool IsQuestionViewLoaded => _questionView != null;

        /// <summary>
        /// Exposes the stored integer milliseconds as a float, e.g. 15000 becomes 15000f.
        /// </summary>
        public float TimerDurationMs => _questionTimeMs;

        public IQuestionsIndicatorsView QuestionsIndicatorsView { get; private set; }
        public ITriviaBigRewardView    BigRewardView            { get; private set; }

        public AbstractNode DefaulFlyPathEndPoint => _fly_in_ph;

        public AbstractNode FlyPathReferencePointNode => _fly_path_point;


        public IReadOnlyList<ITriviaMiniGameAnswerButton> AnswersButtons { get; private set; }

        /// <summary>
        /// Fades the whole content in over ShowDuration, driven by FramePulse; the returned task
        /// ends with the action.
        /// </summary>
        public override Task ShowAnimatedAsync()
        {
            return Content.StartActionAsync(new FadeInAction(Content, ShowDuration), FramePulse);
        }
        /// <summary>
        /// No hide animation, so the task is complete immediately.
        /// </summary>
        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// Detaches the question picture and buttons and resets the question state before
        /// cancelling the token and running base disposal.
        /// </summary>
        protected override void OnDispose()
        {
            ClearQuestion();
            _disposeTokenSource.Cancel();
            base.OnDispose();
        }
        /// <summary>
        /// Repeats ShowQuestion's attach steps and also writes the timer text, so staging must be
        /// done before the view is shown.
        /// </summary>
        protected override void OnShowing()
        {
            if (IsQuestionViewLoaded)
            {
                Question_states_ShowWithPic();
                _pic_ph.AddWithScaling(_questionView, StretchMode.Fit);
            }
            else { Question_states_ShowWoPic(); }

            // Each button's Content is cast with as, so content that is not a
            // BoundsLayoutElementNode is passed on as null.
            if (AnswersButtonsLoaded) { AnswersButtons.ForEach(b => _btns.AddLayoutElementAsChild(b.Content as BoundsLayoutElementNode)); }
            // Integer division shows whole seconds: 15000 ms gives "15", 9500 ms gives "9".
            _timer_txt.SetText((_questionTimeMs / 1000).ToString());
            _question_txt.SetText(_questionText);
            base.OnShowing();
        }

        /// <summary>
        /// Applies a tier's settings in this order: reward amount, tier state without animation,
        /// indicators, then the stored question time. The time only reaches the screen on the next
        /// OnShowing or ShowTimeWarningAsync. QuestionsIndicatorsView must already be set via
        /// SetQuestionsIndicatorsView, or the indicator call throws NullReferenceException.
        /// </summary>
        public void UpdateModel(TriviaMiniGameModel model)
        {
            TriviaTierModel currentTier = model.CurrentTierModel;

            // An active promotion also shows the old amount beside the new one. Without one, only
            // the main amount text changes and no hide event is sent.
            if (currentTier.BigReward.IsPromotionActive) { SetBigRewardAmountWithPromotion(model.BigRewardAmount, currentTier.BigReward.OldAmount); }
            else { SetBigRewardAmount(model.BigRewardAmount); }

            SetTier(model.CurrentTierNumber);
            QuestionsIndicatorsView.UpdateIndicators(model.CurrentTierNumber, model.CurrentTierModel.QuestionsAmount);
            SetQuestionTime(currentTier.TimeLimitMs);
        }
        /// <summary>
        /// Passes progress and milestone views straight to the indicators view, so
        /// SetQuestionsIndicatorsView must have run first.
        /// </summary>
        public void UpdateRewardsViews(int currentProgress, IDictionary<int, IContentView> currentTierMilestonesViews)
        {
            QuestionsIndicatorsView.UpdateIndicatorsProgress(currentProgress, currentTierMilestonesViews);
        }

        /// <summary>
        /// Runs a ProgressTimerAction for the stored question time, updating the progress bar and
        /// the seconds text each frame until it ends or the token cancels.
        /// </summary>
        public Task ShowTimeWarningAsync(CancellationToken token)
        {
            return Content.StartActionAsync(new ProgressTimerAction(_questionTimeMs, _timer_progress, _timer_txt), FramePulse, token);
        }

        /// <summary>
        /// Same attach steps as OnShowing without rewriting the timer text, for a question staged
        /// while the view is already visible.
        /// </summary>
        public void ShowQuestion()
        {
            if (IsQuestionViewLoaded)
            {
                Question_states_ShowWithPic();
                _pic_ph.AddWithScaling(_questionView, StretchMode.Fit);
            }
            else { Question_states_ShowWoPic(); }
            if (AnswersButtonsLoaded) { AnswersButtons.ForEach(b => _btns.AddLayoutElementAsChild(b.Content as BoundsLayoutElementNode)); }
            _question_txt.SetText(_questionText);
        }
        /// <summary>
        /// Resets the picture to none. SetQuestionView must therefore come after SetQuestion, or
        /// the picture it sets is dropped.
        /// </summary>
        public void SetQuestion(TriviaQuestionModel question)
        {
            _questionText = question.Text;
            _questionView = null;
        }
        /// <summary>
        /// Stored only; the buttons join the layout group on the next ShowQuestion or OnShowing.
        /// </summary>
        public void SetAnswerButtons(IReadOnlyList<ITriviaMiniGameAnswerButton> answerButtons)
        {
            AnswersButtons = answerButtons;
        }
        public void SetQuestionView(IContentView questionView)
        {
            _questionView = questionView;
        }

        /// <summary>
        /// Leaves the answer buttons in place; ClearQuestion also removes them.
        /// </summary>
        public void ClearQuestionArea()
        {
            ClearQuestionView();
            ClearQuestionText();

            Question_states_Default();
        }
        public void ClearQuestion()
        {
            ClearQuestionArea();
            ClearAnswerButtons();
        }

        /// <summary>
        /// Keeps the reference for UpdateModel and UpdateRewardsViews and places the view under the
        /// indicators placeholder.
        /// </summary>
        public void SetQuestionsIndicatorsView(IQuestionsIndicatorsView view)
        {
            QuestionsIndicatorsView = view;
            _indicators_ph.AddChild(view);
        }
        /// <summary>
        /// Keeps the reference for BigRewardView and places the view under the big reward
        /// placeholder.
        /// </summary>
        public void SetRewardView(ITriviaBigRewardView view)
        {
            BigRewardView = view;
            _big_reward_ph.AddChild(view);
        }

        /// <summary>
        /// Plays the animated entry for a tier; e.g. tier 2 reads index 1 and sends tier_1_anim,
        /// and the task ends when that state event finishes.
        /// </summary>
        public Task ShowChangeTierAnimationAsync(int tier)
        {
            return _tiersAnimators[tier - 1].ToTierAnim();
        }
        public void SetQuestionTime(int timeMs)
        {
            _questionTimeMs = timeMs;
        }
        public void SetBigRewardAmount(int amount)
        {
            _amount_txt.SetText(amount.ToString());
        }
        /// <summary>
        /// Removes the picture, fills the correct-answer description, waits for the correct state
        /// to play, then returns to the default question state.
        /// </summary>
        public async Task ShowCorrectAnswerMessageAsync(string answerDescription)
        {
            ClearQuestionView();
            _result_description_holder_correct_result_description_txt.SetText(answerDescription);
            await Question_states_Correct_Async();

            Question_states_Default();
        }
        /// <summary>
        /// Unlike the correct path, this leaves the question state at incorrect when the task ends;
        /// a later ClearQuestionArea sends default.
        /// </summary>
        public Task ShowWrongAnswerMessageAsync()
        {
            ClearQuestionView();
            _result_description_holder_wrong_result_description_txt.SetText(WrongAnswerDescriptionText);
            return Question_states_Incorrect_Async();
        }

        /// <summary>
        /// Fills the amount, then chains three steps under the token: show the additional_jackpot
        /// popup, wait ShowHintDelayMs, hide the popup.
        /// </summary>
        public Task ShowIncrementRewardHintAsync(int incrementAmount, CancellationToken token)
        {
            _small_popup_amount_txt.SetText(incrementAmount.ToString());

            return new Flow(token, "ShowIncrementRewardPopUpFlow")
                   .WithTask(Small_popup_AdditionalJackpot_Async)
                   .WithTask(() => GameTimer.Wait(ShowHintDelayMs, Game.FramePulse, token))
                   .WithTask(Small_popup_Hide_Async)
                   .Run();
        }
        /// <summary>
        /// Same show, wait, hide sequence as the reward hint, using the win_more popup state and
        /// the given text.
        /// </summary>
        public async Task ShowTextHintAsync(string text, CancellationToken token)
        {
            _popup_txt.SetText(text);

            await new Flow(token, "ShowWinMorePopUpFlow")
                  .WithTask(Small_popup_WinMore_Async)
                  .WithTask(() => GameTimer.Wait(ShowHintDelayMs, Game.FramePulse, token))
                  .WithTask(Small_popup_Hide_Async)
                  .Run();
        }

        /// <summary>
        /// Jumps straight to a tier's state with no animation; uses the same tier-minus-one index
        /// as ShowChangeTierAnimationAsync.
        /// </summary>
        private void SetTier(int tier) { _tiersAnimators[tier - 1].ToTier(); }

        /// <summary>
        /// Empties both the stored text and the on-screen question text, so a later show without
        /// SetQuestion displays nothing.
        /// </summary>
        private void ClearQuestionText()
        {
            _questionText = String.Empty;
            _question_txt.SetText(_questionText);
        }

        /// <summary>
        /// Sends the show event to the promo node before writing the old and new amounts.
        /// </summary>
        private void SetBigRewardAmountWithPromotion(int amount, int oldAmount)
        {
            Amount_promo_Show();
            _amount_old_txt.SetText(oldAmount.ToString());
            SetBigRewardAmount(amount);
        }

        /// <summary>
        /// Removes each button from the layout group and then drops the list, so
        /// AnswersButtonsLoaded becomes false and the buttons are not added again.
        /// </summary>
        private void ClearAnswerButtons()
        {
            if (AnswersButtonsLoaded)
            {
                AnswersButtons.ForEach(b => _btns.RemoveChild(b));
                AnswersButtons = null;
            }
        }

        /// <summary>
        /// Only detaches the picture node. _questionView is kept, so IsQuestionViewLoaded stays
        /// true until SetQuestion sets it to null.
        /// </summary>
        private void ClearQuestionView()
        {
            if (IsQuestionViewLoaded) { _pic_ph.RemoveChild(_questionView); }
        }

        #region Generated
        /// <summary>
        /// Each pair sends one named event to a control node's state machine. The plain form fires
        /// the event and returns; the _Async form returns SendEventAsync's task for the caller to
        /// await.
        /// </summary>
        private void Minigame_43() { _minigame.StateMachine.SendEvent("4_3"); }
        private Task Minigame_43_Async() { return SendEventAsync(_minigame, "4_3"); }
        private void Minigame_32() { _minigame.StateMachine.SendEvent("3_2"); }
        private Task Minigame_32_Async() { return SendEventAsync(_minigame, "3_2"); }
        private void Minigame_53() { _minigame.StateMachine.SendEvent("5_3"); }
        private Task Minigame_53_Async() { return SendEventAsync(_minigame, "5_3"); }
        private void Minigame_169() { _minigame.StateMachine.SendEvent("16_9"); }
        private Task Minigame_169_Async() { return SendEventAsync(_minigame, "16_9"); }
        private void Minigame_199() { _minigame.StateMachine.SendEvent("19_9"); }
        private Task Minigame_199_Async() { return SendEventAsync(_minigame, "19_9"); }
        private void Question_states_Default() { _question_states.StateMachine.SendEvent("default"); }
        private Task Question_states_Default_Async() { return SendEventAsync(_question_states, "default"); }
        private void Question_states_ShowWoPic() { _question_states.StateMachine.SendEvent("show_wo_pic"); }
        private Task Question_states_ShowWoPic_Async() { return SendEventAsync(_question_states, "show_wo_pic"); }
        private void Question_states_ShowWithPic() { _question_states.StateMachine.SendEvent("show_with_pic"); }
        private Task Question_states_ShowWithPic_Async() { return SendEventAsync(_question_states, "show_with_pic"); }
        private void Question_states_Correct() { _question_states.StateMachine.SendEvent("correct"); }
        private Task Question_states_Correct_Async() { return SendEventAsync(_question_states, "correct"); }
        private void Question_states_Incorrect() { _question_states.StateMachine.SendEvent("incorrect"); }
        private Task Question_states_Incorrect_Async() { return SendEventAsync(_question_states, "incorrect"); }
        private void Tier_states_Tier0() { _tier_states.StateMachine.SendEvent("tier_0"); }
        private Task Tier_states_Tier0_Async() { return SendEventAsync(_tier_states, "tier_0"); }
        private void Tier_states_Tier1Anim() { _tier_states.StateMachine.SendEvent("tier_1_anim"); }
        private Task Tier_states_Tier1Anim_Async() { return SendEventAsync(_tier_states, "tier_1_anim"); }
        private void Tier_states_Tier1() { _tier_states.StateMachine.SendEvent("tier_1"); }
        private Task Tier_states_Tier1_Async() { return SendEventAsync(_tier_states, "tier_1"); }
        private void Tier_states_Tier2Anim() { _tier_states.StateMachine.SendEvent("tier_2_anim"); }
        private Task Tier_states_Tier2Anim_Async() { return SendEventAsync(_tier_states, "tier_2_anim"); }
        private void Tier_states_Tier2() { _tier_states.StateMachine.SendEvent("tier_2"); }
        private Task Tier_states_Tier2_Async() { return SendEventAsync(_tier_states, "tier_2"); }
        private void Amount_promo_Hide() { _amount_promo.StateMachine.SendEvent("hide"); }
        private Task Amount_promo_Hide_Async() { return SendEventAsync(_amount_promo, "hide"); }
        private void Amount_promo_Show() { _amount_promo.StateMachine.SendEvent("show"); }
        private Task Amount_promo_Show_Async() { return SendEventAsync(_amount_promo, "show"); }
        private void Small_popup_Hide() { _small_popup.StateMachine.SendEvent("hide"); }
        private Task Small_popup_Hide_Async() { return SendEventAsync(_small_popup, "hide"); }
        private void Small_popup_WinMore() { _small_popup.StateMachine.SendEvent("win_more"); }
        private Task Small_popup_WinMore_Async() { return SendEventAsync(_small_popup, "win_more"); }
        private void Small_popup_AdditionalJackpot() { _small_popup.StateMachine.SendEvent("additional_jackpot"); }
        private Task Small_popup_AdditionalJackpot_Async() { return SendEventAsync(_small_popup, "additional_jackpot"); }
        #endregion

        /// <summary>
        /// Each lookup searches within its parent node. Because of that, the id amount_txt resolves
        /// to different nodes under minigame_screen and small_popup, and result_description_txt to
        /// one node under each result holder.
        /// </summary>
        protected override void InitializeComponents()
        {
            _minigame = _rootNode.FindById<ControlNode>("minigame");
            _minigame_screen = _minigame.FindById<RenderStatesNode>("minigame_screen");
            _question_states = _minigame_screen.FindById<ControlNode>("question_states");
            _btns = _minigame_screen.FindById<LayoutGroupNode>("btns");
            _tier_states = _minigame_screen.FindById<ControlNode>("tier_states");
            _indicators_ph = _minigame_screen.FindById<ContainerNode>("indicators_ph");
            _amount_promo = _minigame_screen.FindById<ControlNode>("amount_promo");
            _amount_txt = _minigame_screen.FindById<BitmapTextNode>("amount_txt");
            _big_reward_ph = _minigame_screen.FindById<ContainerNode>("big_reward_ph");
            _fly_in_ph = _minigame_screen.FindById<ContainerNode>("fly_in_ph");
            _fly_path_point = _minigame_screen.FindById<ContainerNode>("fly_path_point");
            _timer = _minigame_screen.FindById<ContainerNode>("timer");
            _small_popup = _minigame_screen.FindById<ControlNode>("small_popup");
            _promotimer_ph = _minigame_screen.FindById<ContainerNode>("promotimer_ph");
            _question_txt = _question_states.FindById<MultilineTtfTextNode2>("question_txt");
            _pic_ph = _question_states.FindById<ContainerNode>("pic_ph");
            _result_description_holder_correct = _question_states.FindById<ContainerNode>("result_description_holder_correct");
            _result_description_holder_wrong = _question_states.FindById<ContainerNode>("result_description_holder_wrong");
            _amount_old_txt = _amount_promo.FindById<BitmapTextNode>("amount_old_txt");
            _timer_progress = _timer.FindById<ProgressBarNode>("timer_progress");
            _timer_txt = _timer.FindById<BitmapTextNode>("timer_txt");
            _popup_txt = _small_popup.FindById<MultilineTtfTextNode2>("popup_txt");
            _jackpot_txt = _small_popup.FindById<BitmapTextNode>("jackpot_txt");
            _small_popup_amount_txt = _small_popup.FindById<BitmapTextNode>("amount_txt");
            _reward_ph = _small_popup.FindById<SpriteNode>("reward_ph");
            _result_description_holder_correct_result_description_txt = _result_description_holder_correct.FindById<MultilineTtfTextNode>("result_description_txt");
            _result_description_holder_wrong_result_description_txt = _result_description_holder_wrong.FindById<MultilineTtfTextNode>("result_description_txt");

            // Called after every field is assigned.
            base.InitializeComponents();
        }

        /// <summary>
        /// Pairs a tier's instant state change with its animated change so both can be picked by
        /// the same index.
        /// </summary>
        private sealed class TierAnimator
        {
            public readonly Func<Task> ToTierAnim;
            public readonly Action     ToTier;
            public TierAnimator(Action toTier, Func<Task> toTierAnim)
            {
                ToTierAnim = toTierAnim;
            ToTier = toTier;
            }
        }
    }
}
