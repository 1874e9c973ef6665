/*
 * Specifies the trivia minigame view, which extends the shared bingo minigame view and the warning
 * timer view. It holds questions indicators and big reward sub-views, fly path reference and
 * end-point nodes, and the answer buttons list. Synchronous setters update the model, rewards, big
 * reward amount and question content, while tier changes, answer messages and hints are awaitable
 * animations.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Timer;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal interface ITriviaMiniGameView : IBingoMiniGameView,
        IWarningTimerView
    {
        IQuestionsIndicatorsView QuestionsIndicatorsView { get; }

        ITriviaBigRewardView BigRewardView { get; }

        AbstractNode DefaulFlyPathEndPoint { get; }

        AbstractNode FlyPathReferencePointNode { get; }

        IReadOnlyList<ITriviaMiniGameAnswerButton> AnswersButtons { get; }

        void UpdateModel(TriviaMiniGameModel model);

        void UpdateRewardsViews(int currentProgress, IDictionary<int, IContentView> currentTierMilestonesViews);

        /// <summary>
        /// These setters replace the sub-views that the read-only QuestionsIndicatorsView and
        /// BigRewardView properties expose.
        /// </summary>
        void SetQuestionsIndicatorsView(IQuestionsIndicatorsView view);

        void SetRewardView(ITriviaBigRewardView view);

        void SetBigRewardAmount(int amount);

        Task ShowChangeTierAnimationAsync(int tier);

        Task ShowCorrectAnswerMessageAsync(string answerDescription);

        Task ShowWrongAnswerMessageAsync();

        /// <summary>
        /// The two hint animations take a cancellation token; the tier change and answer message
        /// animations do not.
        /// </summary>
        Task ShowIncrementRewardHintAsync(int incrementAmount, CancellationToken token);

        Task ShowTextHintAsync(string text, CancellationToken token);

        void ShowQuestion();

        void SetQuestion(TriviaQuestionModel question);

        void SetAnswerButtons(IReadOnlyList<ITriviaMiniGameAnswerButton> answerButtons);

        void SetQuestionView(IContentView questionView);

        void ClearQuestionArea();

        void ClearQuestion();
    }
}
