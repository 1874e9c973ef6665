/*
 * Runs the trivia mini-game of a bingo round. It fades the room music down and shows one question
 * at a time, covering its loading with a spinner. It waits for an answer pick or a timeout, then
 * has the server check the pick. A step flow then animates a correct, tier-completing or wrong
 * result and moves on to the next question. The methods share the current question in
 * _activeQuestion and the tier, progress and big-reward values in MiniGameModel. PlayGameAsync
 * relies on _viewContext from OnShowAsync and _framePulse from OnShowingAsync.
 */
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundMiniGames;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Bingo.RoomModules.Trivia.Common.Communication;
using BB.Bingo.RoomModules.Trivia.Common.Dtos;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using BB.Commands;
using BB.Execution;
using BB.Features.Assets.Commands;
using BB.Features.Models.Rewards;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using Monosyne;
using Telrania.BB.Ioc.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Sounds;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    internal class TriviaMiniGame
        : BingoMiniGameBase<ITriviaMiniGameView, TriviaMiniGameModel>
    {
        /// <summary>
        /// Delays in milliseconds, all waited through GameTimer on _framePulse: the pause after a
        /// correct or wrong result, before the tier popup and before its sound stops.
        /// </summary>
        private const int CorrectResultDelayMs = 2800;
        private const int WrongResultDelayMs = 1800;
        private const int TierCompletePopUpDelayMs = 600;
        private const int TierCompletePopUpCloseDelayMs = 1200;
        private const int FadeCityMusicVolumeDurationMs = 500;
        private const int CityMusicLowVolume = 0;
        /// <summary>
        /// Sound ids played and stopped through _triviaSoundsPlayer, which is the trivia player,
        /// not the room player.
        /// </summary>
        private const string BackgroundSoundId = "sound_minigame_music";
        private const string AddCreditsSoundId = "sound_minigame_add_credits";
        private const string CorrectAnswerLastSoundId = "sound_minigame_stage_complete";
        private const string CorrectAnswerSoundId = "sound_minigame_answer_correct";
        private const string TriviaCompleteSoundId = "sound_popup_trivia_complete";
        private const string TierCompleteSoundId = "sound_popup_tier_complete";

        private readonly IErrorHandler _errorHandler;
        private readonly IProcessTriviaAnswerApi _processTriviaAnswerApi;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITriviaDataConverter _triviaDataConverter;
        private readonly ITriviaAnimator _triviaAnimator;
        private readonly ITriviaQuestionsViewsLoader _triviaQuestionsViewsLoader;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundPlayer;
        private readonly IBingoSoundPlayer _triviaSoundsPlayer;
        private readonly ITriviaPickAnswersManagerFactory _triviaPickAnswersManagerFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ITriviaAnswersButtonsViewsFactory _triviaAnswersButtonsViewsFactory;
        private readonly ITriviaViewsFactory _triviaViewsFactory;
        private readonly IBingoSession _bingoSession;
        /// <summary>
        /// Wraps the server answer check; the caller only tells a cancelled result from a completed
        /// one.
        /// </summary>
        private readonly IExecutionStrategy<ProcessTriviaAnswerResponse> _executionStrategy;
        private readonly ICreateAssetViewCommand _createAssetViewCommand;
        /// <summary>
        /// Captured in OnShowAsync. It parents the spinner overlay and error popups and is the
        /// source of the child contexts for result popups.
        /// </summary>
        private IViewContext _viewContext;
        /// <summary>
        /// Captured from the view in OnShowingAsync. It drives the music fade, the answer timer,
        /// the result delays and the fly animations.
        /// </summary>
        private IFramePulse _framePulse;

        /// <summary>
        /// The question on screen. It starts at FirstQuestion, is set to null by ClearQuestion
        /// after each answer, and is then replaced by the server's next question or an old-flow
        /// fallback.
        /// </summary>
        private TriviaQuestionModel _activeQuestion;

        public TriviaMiniGame(
            TriviaMiniGameModel model,
            ITriviaMiniGameView view,
            IErrorHandler errorHandler,
            IProcessTriviaAnswerApi processTriviaAnswerApi,
            IShowPopupCommand showPopupCommand,
            ITriviaDataConverter triviaDataConverter,
            ITriviaAnimator triviaAnimator,
            ITriviaQuestionsViewsLoader triviaQuestionsViewsLoader,
            IBingoRoomSoundsPlayer bingoRoomSoundPlayer,
            IFeatureModsSoundPlayerProvider soundsPlayerProvider,
            ITriviaPickAnswersManagerFactory triviaPickAnswersManagerFactory,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            // UI
            IOverlayFactory overlayFactory,
            ITriviaAnswersButtonsViewsFactory triviaAnswersButtonsViewsFactory,
            ITriviaViewsFactory triviaViewsFactory,
            IBingoSession bingoSession,
            ICreateAssetViewCommand createAssetViewCommand,
            ControllerBase controller)
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _errorHandler = errorHandler;
            _processTriviaAnswerApi = processTriviaAnswerApi;
            _showPopupCommand = showPopupCommand;
            _triviaDataConverter = triviaDataConverter;
            _triviaAnimator = triviaAnimator;
            _triviaQuestionsViewsLoader = triviaQuestionsViewsLoader;
            _bingoRoomSoundPlayer = bingoRoomSoundPlayer;
            // Resolved once for the Trivia modifier, so every play and stop call in this class
            // goes to the same player.
            _triviaSoundsPlayer = soundsPlayerProvider.Provide(BingoModifiers.Trivia);
            _triviaPickAnswersManagerFactory = triviaPickAnswersManagerFactory;
            _overlayFactory = overlayFactory;
            _triviaAnswersButtonsViewsFactory = triviaAnswersButtonsViewsFactory;
            _triviaViewsFactory = triviaViewsFactory;
            _bingoSession = bingoSession;
            _createAssetViewCommand = createAssetViewCommand;
            // An AppException thrown by the answer call is handled by the strategy instead of
            // propagating out of PlayGameAsync.
            _executionStrategy = new ExecutionStrategyBuilder()
                .OnException<AppException>()
                .Return()
                .Build<ProcessTriviaAnswerResponse>();
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Trivia;

        public override async Task OnShowingAsync(CancellationToken token)
        {
            // Must be captured before FadeCityMusic below, which passes it to the room sound
            // player.
            _framePulse = MiniGameView.FramePulse;
            // Builds the milestone reward views for the current tier before the game appears. If
            // the game died during this await, it returns before picking a question, fading music
            // or calling the base.
            await UpdateViewAsync();
            if (IsGameDead)
            {
                return;
            }
            _activeQuestion = MiniGameModel.FirstQuestion;
            // Fades the room music from full volume to silence over FadeCityMusicVolumeDurationMs;
            // OnHidAsync runs the reverse fade.
            FadeCityMusic(1f, 0f);
            await base.OnShowingAsync(token);
        }

        public override Task OnShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token)
        {
            _viewContext = viewContext;
            // The showingBehavior passed in is ignored; the mini-game always uses its own generic
            // behavior built on the view.
            return base.OnShowAsync(viewContext, new MiniGameGenericShowingBehavior(MiniGameView), token);
        }

        public override Task OnShowedAsync(CancellationToken token)
        {
            // Starts the background track with the flag set; OnHidingAsync stops it by the same
            // id.
            _triviaSoundsPlayer.PlaySound(BackgroundSoundId, true);
            return base.OnShowedAsync(token);
        }

        public override Task OnHidingAsync(CancellationToken token)
        {
            _triviaSoundsPlayer.StopSound(BackgroundSoundId);
            return base.OnHidingAsync(token);
        }

        public override Task OnHidAsync(CancellationToken token)
        {
            // Brings the room music back from 0 to 1, mirroring the fade in OnShowingAsync.
            FadeCityMusic(0f, 1f);
            return base.OnHidAsync(token);
        }

        public override async Task PlayGameAsync(CancellationToken token)
        {
            // The base play logic runs before the first question is shown.
            await base.PlayGameAsync(token);
            // The index only counts answered questions and bounds the loop by
            // OldFlowQuestions.Count. The question actually shown is always _activeQuestion.
            for (int questionIdx = 0; questionIdx < MiniGameModel.OldFlowQuestions.Count && IsGameAlive; questionIdx++)
            {
                // Show question to answer
                using (_overlayFactory.Show(_viewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    // The spinner overlay covers button creation and image loading and is removed
                    // when the using block ends, before the player picks.
                    bool showResult = await TryShowQuestionAsync();
                    // A question with no options or a cancelled button creation ends the game
                    // without asking anything more.
                    if (!showResult)
                    {
                        // question not showed
                        break;
                    }
                }

                // Wait pick answer or timeout
                OperationResult<ITriviaMiniGameAnswerButton> waitResult = await WaitPickToAnswerAsync(MiniGameView.AnswersButtons, StopToken);
                // WaitPickToAnswerAsync returns a parameterless result when stopped or when no
                // item was picked before the timeout; a cancelled result ends the game here.
                if (waitResult.IsCancelled)
                {
                    return;
                }
                ITriviaMiniGameAnswerButton answerButton = waitResult.Result;

                // Only the server decides correctness, using the picked button id and the active
                // question id.
                OperationResult<ProcessTriviaAnswerModel> answerResultResult = await CheckIsAnswerCorrectAsync(answerButton.Id, _activeQuestion.Id);
                // The game may have died while the request was in flight, so this is checked along
                // with cancellation.
                if (IsGameDead || answerResultResult.IsCancelled)
                {
                    return;
                }
                ProcessTriviaAnswerModel answerResult = answerResultResult.Result;

                // Release pick and play the result
                await ProcessQuestionResultAsync(answerButton, answerResult, StopToken);

                // Must run before the next question is assigned, because ClearQuestion sets
                // _activeQuestion to null.
                ClearQuestion();
                _activeQuestion = answerResult.NextQuestion;
                // Falls back to the old-flow list when the server sends no next question. With 3
                // old-flow questions and questionIdx 0 it takes OldFlowQuestions[1]. At
                // questionIdx 2 the index 3 is out of range, so it stays null, and the loop ends
                // anyway since 3 < 3 is false.
                if (_activeQuestion == null && questionIdx + 1 < MiniGameModel.OldFlowQuestions.Count)
                {
                    _activeQuestion = MiniGameModel.OldFlowQuestions[questionIdx + 1];
                }
                // A finished trivia ends the loop even if old-flow questions remain.
                if (answerResult.IsTriviaFinished)
                {
                    return;
                }
            }
        }

        // Returns true if question showed
        private async Task<bool> TryShowQuestionAsync()
        {
            // A question without options is reported with its error code, the city id and the
            // question id. An error popup is shown and false is returned, so PlayGameAsync stops.
            if (_activeQuestion.Options.Length == 0)
            {
                var error = new Features.ErrorHandling.ErrorReporter.ReportableError(35021,
                    $"Question [{_activeQuestion.Id}] was received without any options. CityId: {_bingoSession.City.Id}.");
                await _errorHandler.HandleWithErrorPopupAsync(error, _viewContext, StopToken);
                return false;
            }

            // Update question text view
            MiniGameView.SetQuestion(_activeQuestion);

            // Create answer buttons
            OperationResult<IReadOnlyList<ITriviaMiniGameAnswerButton>> answerButtonsResponse =
                await _triviaAnswersButtonsViewsFactory.CreateAsync(_activeQuestion.Options, StopToken);
            // Cancellation here also ends the game through the false result.
            if (answerButtonsResponse.IsCancelled)
            {
                return false;
            }

            // Buttons are set on the view before the optional image loads, so they appear even if
            // the image fails.
            MiniGameView.SetAnswerButtons(answerButtonsResponse.Result);

            // Image loading is optional. A failed or cancelled load, or a game that died
            // meanwhile, leaves the question without an image but still shows it.
            if (_activeQuestion.WithImage)
            {
                OperationResult<IContentView> questionViewResult = await LoadQuestionViewAsync();
                if (questionViewResult.IsCompleted && IsGameAlive)
                {
                    MiniGameView.SetQuestionView(questionViewResult.Result);
                }
            }

            MiniGameView.ShowQuestion();
            return true;
        }

        private Task<OperationResult<IContentView>> LoadQuestionViewAsync()
        {
            // An explicit image asset takes precedence; otherwise the view is loaded by question
            // id.
            if (_activeQuestion.ImageAsset != null)
            {
                return _createAssetViewCommand
                    .ExecuteAsync(_activeQuestion.ImageAsset, StopToken);
            }

            return _triviaQuestionsViewsLoader.LoadAsync(_activeQuestion.Id, StopToken);
        }

        private void ClearQuestion()
        {
            // After this, code using _activeQuestion must wait until PlayGameAsync assigns the
            // next question.
            _activeQuestion = null;
            MiniGameView.ClearQuestion();
        }

        private async Task<OperationResult<ITriviaMiniGameAnswerButton>> WaitPickToAnswerAsync(IReadOnlyList<ITriviaMiniGameAnswerButton> answerButtons, CancellationToken token)
        {
            // The answer time limit comes from the current tier, so it can change after
            // SwitchToNextTierAsync.
            TriviaTierModel tierModel = MiniGameModel.CurrentTierModel;
            IMultiItemsPickManager pickManager = _triviaPickAnswersManagerFactory.Create(
                answerButtons, MiniGameView, tierModel.TimeLimitMs, _framePulse);

            // Returns once a pick is made, the tier time limit runs out on the frame pulse, or the
            // token is cancelled.
            await pickManager.WaitPicksAsync(token);
            IReadOnlyCollection<ItemSelection> pickedItems = pickManager.GetPickedItems();
            // A timeout with no pick is treated like cancellation and yields a parameterless
            // result.
            if (token.IsCancellationRequested || pickedItems.Count == 0)
            {
                return new OperationResult<ITriviaMiniGameAnswerButton>();
            }

            // Only the first selection counts. The button is matched by its Id equal to the
            // selection Index, and First throws if none matches.
            ItemSelection pickedAnswer = pickedItems.First();
            return new OperationResult<ITriviaMiniGameAnswerButton>(answerButtons.First(b => b.Id == pickedAnswer.Index));
        }

        private Task ProcessQuestionResultAsync(ITriviaMiniGameAnswerButton button, ProcessTriviaAnswerModel result, CancellationToken token)
        {
            Flow processFlow;
            // On a correct answer the server's BigRewardIncrement is stored as the shown big
            // reward amount before either flow is built.
            if (result.IsCorrect)
            {
                MiniGameModel.BigRewardAmount = result.BigRewardIncrement;
                // The tier-completing flow plays popups and may switch tiers; the plain correct
                // flow advances progress within the tier.
                processFlow = result.IsTierCompleted ?
                    BuildCorrectLastAnswerTierFlow(button, result, MiniGameModel.BigRewardAmount, token) :
                    BuildCorrectAnswerFlow(button, result, MiniGameModel.BigRewardAmount, token);
            }
            else
            {
                processFlow = BuildWrongAnswerFlow(button, token);
            }
            // The returned task completes when the whole built flow has run, so PlayGameAsync does
            // not clear the question early.
            return processFlow.Run();
        }

        private async Task ShowTierWonPopUpAsync(int tier)
        {
            // The child context is disposed once the popup closes.
            using (IViewContext context = _viewContext.CreateChild())
            {
                await _showPopupCommand.CreateAndShowPopupAsync<ITriviaMiniGamePopUp, Unit>(context, StopToken,
                    popUp => popUp.ChangeStateByWonTier(tier), ShowingBehaviors.Move);
            }
        }

        private async Task ShowTriviaCompletedPopUpAsync()
        {
            using (IViewContext context = _viewContext.CreateChild())
            {
                await _showPopupCommand.CreateAndShowPopupAsync<ITriviaMiniGamePopUp, Unit>(context, StopToken,
                    popUp => popUp.ToCompleteTriviaState(), ShowingBehaviors.Move);
            }
        }

        // Check answer only
        private async Task<OperationResult<ProcessTriviaAnswerModel>> CheckIsAnswerCorrectAsync(int answerId, int questionId)
        {
            OperationResult<ProcessTriviaAnswerResponse> result = await _executionStrategy.ExecuteAsync(
                () => _processTriviaAnswerApi.ProcessAsync(answerId, questionId), StopToken);

            // A cancelled call gives a parameterless result; otherwise the response is converted
            // to the model PlayGameAsync reads.
            return result.IsCancelled ?
                new OperationResult<ProcessTriviaAnswerModel>() :
                new OperationResult<ProcessTriviaAnswerModel>(_triviaDataConverter.ToTriviaAnswerModel(result.Result));
        }

        // Common

        private Flow BuildWrongAnswerFlow(ITriviaMiniGameAnswerButton button, CancellationToken token)
        {
            // A wrong answer marks the button wrong, shows the message and holds for
            // WrongResultDelayMs, 1800 ms, without changing progress or reward.
            var flow = new Flow(token, "TriviaWrongAnswerFlow")
                .WithVoid(button.ToWrong)
                .WithTask(MiniGameView.ShowWrongAnswerMessageAsync)
                .WithTask(() => GameTimer.Wait(WrongResultDelayMs, _framePulse, token));
            return flow;
        }

        // Correct answer together with last answer for tier
        private Flow BuildCorrectLastAnswerTierFlow(ITriviaMiniGameAnswerButton button,
            ProcessTriviaAnswerModel result, int bigRewardAmount, CancellationToken token)
        {
            // The last answer of a tier lights the indicator numbered QuestionsAmount, for example
            // indicator 5 in a tier of 5 questions.
            TriviaTierModel tierModel = MiniGameModel.CurrentTierModel;
            IQuestionIndicatorView indicator = MiniGameView.QuestionsIndicatorsView.GetIndicatorByNumber(tierModel.QuestionsAmount);
            // The same id is used to play and later stop the popup sound, so both must come from
            // this choice.
            string popUpSoundId = result.IsTriviaFinished ? TriviaCompleteSoundId : TierCompleteSoundId;

            // Marks the answer and fills the indicators. It flies and sets the reward, waits,
            // clears the question area, pauses briefly and plays the popup sound.
            var flow = new Flow(token, "TriviaCorrectAnswerWithTierFlow")
                .WithVoid(button.ToCorrect)
                .WithVoid(() => ShowCorrectAnswerMessage(result.Description, true))
                .WithTask(() => MiniGameView.QuestionsIndicatorsView.ShowFullAnsweredAnimationAsync())
                .WithTask(() => ShowFlyRewardAnimationAsync(tierModel.QuestionsAmount, token))
                .WithVoid(() => MiniGameView.SetBigRewardAmount(bigRewardAmount))
                .WithTask(() => Task.WhenAll(indicator.ToAnsweredAnimAsync(), MiniGameView.BigRewardView.ShowWonAnimationAsync()))
                .WithTask(() => GameTimer.Wait(CorrectResultDelayMs, _framePulse, token))
                .WithVoid(() => MiniGameView.ClearQuestionArea())
                .WithTask(() => GameTimer.Wait(TierCompletePopUpDelayMs, _framePulse, token))
                .WithVoid(() => _triviaSoundsPlayer.PlaySound(popUpSoundId));

            // The trivia-complete popup replaces the tier popup, and no tier switch happens.
            if (result.IsTriviaFinished)
            {
                flow.WithTask(ShowTriviaCompletedPopUpAsync);
            }
            else
            {
                // The popup shows CurrentTierNumber before SwitchToNextTierAsync increments it, so
                // this order displays the tier just won.
                flow.WithTask(() => ShowTierWonPopUpAsync(MiniGameModel.CurrentTierNumber));
                flow.WithTask(SwitchToNextTierAsync);
            }

            // The popup sound is stopped after the close delay only when nothing follows;
            // otherwise it is left playing.
            if (!result.IsNextQuestionAvailable || result.IsTriviaFinished)
            {
                flow.WithTask(() => GameTimer.Wait(TierCompletePopUpCloseDelayMs, _framePulse, token));
                flow.WithVoid(() => _triviaSoundsPlayer.StopSound(popUpSoundId));
            }

            return flow;
        }

        // Correct answer without tier complete
        private Flow BuildCorrectAnswerFlow(ITriviaMiniGameAnswerButton button,
            ProcessTriviaAnswerModel result, int bigRewardAmount, CancellationToken token)
        {
            // Indicators are looked up by number: with Progress 2, indicator 2 animates to
            // answered and indicator 3 becomes current.
            IQuestionIndicatorView indicator = MiniGameView.QuestionsIndicatorsView.GetIndicatorByNumber(result.Progress);
            IQuestionIndicatorView nextIndicator = MiniGameView.QuestionsIndicatorsView.GetIndicatorByNumber(result.Progress + 1);

            // Milestone rewards are collected before the animations, so they are recorded even if
            // the flow is later cancelled.
            var flow = new Flow(token, "TriviaCorrectAnswerWOTierFlow")
                .WithVoid(button.ToCorrect)
                .WithVoid(() => AccrueMilestoneRewardsToInfoProvider(result.Progress))
                .WithVoid(() => ShowCorrectAnswerMessage(result.Description, false))
                .WithTask(() => ShowFlyRewardAnimationAsync(result.Progress, token))
                .WithVoid(() => MiniGameView.SetBigRewardAmount(bigRewardAmount))
                .WithVoid(() => nextIndicator.ToCurrent())
                .WithTask(() => SetProgressAsync(result.Progress)) // reward view updated
                .WithTask(() => Task.WhenAll(indicator.ToAnsweredAnimAsync(), MiniGameView.BigRewardView.ShowIncrementAnimationAsync(), 
                    ShowHintsAsync(MiniGameModel.CurrentTierModel.Increment, result, token)))
                .WithTask(() => GameTimer.Wait(CorrectResultDelayMs, _framePulse, token));

            return flow;
        }

        private void AccrueMilestoneRewardsToInfoProvider(int progress)
        {
            // Milestone rewards are keyed by progress count; reaching progress 3 adds the rewards
            // stored under key 3, if the tier has any.
            if(MiniGameModel.CurrentTierModel.MilestoneRewards.TryGetValue(progress, out RewardsInfoModel rewards))
            {
                MiniGameModel.WonMilestonesRewards.AddRange(rewards.CurrentRewards);
            }
        }

        /// <summary>
        /// Declared async void, so the flow step that calls it goes on once the sound starts and
        /// does not wait for the message animation.
        /// </summary>
        private async void ShowCorrectAnswerMessage(string description, bool isLastQuestion)
        {
            string soundTrack = isLastQuestion ? CorrectAnswerLastSoundId : CorrectAnswerSoundId;
            _triviaSoundsPlayer.PlaySound(soundTrack);
            await MiniGameView.ShowCorrectAnswerMessageAsync(description);
        }

        private Task ShowHintsAsync(int increment, ProcessTriviaAnswerModel result, CancellationToken token)
        {
            // The increment hint runs first, then one text hint for each entry in InfoPopUpsTexts,
            // in the order the server listed them.
            var flow = new Flow(token, "ShowHintsFlow");
            flow.WithTask(() => MiniGameView.ShowIncrementRewardHintAsync(increment, token));
            foreach (string text in result.InfoPopUpsTexts)
            {
                flow.WithTask(() => MiniGameView.ShowTextHintAsync(text, token));
            }
            return flow.Run();
        }

        private Task ShowFlyRewardAnimationAsync(int progress, CancellationToken token)
        {
            // The credits sound starts alongside the fly animation rather than after it.
            _triviaSoundsPlayer.PlaySound(AddCreditsSoundId);
            return _triviaAnimator.ShowFlyRewardAnimationAsync(RewardType.IncrementCollected, progress, MiniGameView, _framePulse, token);
        }

        private async Task SwitchToNextTierAsync()
        {
            // A new tier starts with zero progress and zero increment value before the views are
            // rebuilt for its milestones.
            MiniGameModel.CurrentTierNumber++;
            MiniGameModel.CurrentProgress = 0;
            MiniGameModel.BigRewardIncrementValue = 0;

            await UpdateViewAsync();
            // If the game died while the views were built, the tier-change animation is skipped.
            if (IsGameDead)
            {
                return;
            }
            await MiniGameView.ShowChangeTierAnimationAsync(MiniGameModel.CurrentTierNumber);
        }

        private async Task UpdateViewAsync()
        {
            OperationResult<Dictionary<int, IContentView>> viewsResult =
                await _triviaViewsFactory.CreateMilestonesRewardsAsync(MiniGameModel.CurrentTierModel.MilestoneRewards, StopToken);
            // On cancellation neither the model nor the reward views on the view are updated.
            if (viewsResult.IsCancelled)
            {
                return;
            }

            // The model is pushed before the reward views, which are placed according to
            // CurrentProgress.
            MiniGameView.UpdateModel(MiniGameModel);
            MiniGameView.UpdateRewardsViews(MiniGameModel.CurrentProgress, viewsResult.Result);
        }

        private Task SetProgressAsync(int progress)
        {
            // Progress is written to the model first, since UpdateViewAsync reads CurrentProgress
            // when placing the reward views.
            MiniGameModel.CurrentProgress = progress;
            return UpdateViewAsync();
        }

        private void FadeCityMusic(float startVolume, float endVolume)
        {
            // Fades run over FadeCityMusicVolumeDurationMs, 500 ms, on the captured frame pulse.
            _bingoRoomSoundPlayer.FadeRoomBackMusic(startVolume, endVolume, FadeCityMusicVolumeDurationMs, _framePulse);
        }
    }
}
