/*
 * Drives one stage entry of the album. It shows the stage icon, the progress bar and the collected
 * and total card counts from a StageModel. Clicking its button raises OpenAlbumButtonClicked with
 * the stage id stored by SetData, so SetData must run first. GetCollectAction and
 * GetUpdateProgressAction return actions rather than playing anything. The caller then sequences
 * the card landing, the animated progress fill and the optional completion state.
 */
using System;
using BB.Assets;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Features.PickPack.Views
{
    internal class StageIndicatorView : UiControl, IStageIndicatorView
    {
        private readonly ProgressBarNode _progressNode;

        private readonly IControlComponentHolder _iconStates;

        private readonly AbstractButtonNode _buttonNode;

        private readonly AbstractTextRendererNode _totalCardsText;

        private readonly AbstractTextRendererNode _cardsCollectedText;

        private readonly AbstractTextRendererNode _newCardsText;

        private readonly IControlComponentHolder _indicatorStates;

        private readonly IControlComponentHolder _newBadgeStates;

        /// <summary>
        /// Holds the stage id from the last SetData call; it is 0 before that and is what a click
        /// reports.
        /// </summary>
        private int _id;

        public StageIndicatorView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressNode = rootNode.FindByIdAndVerify<ProgressBarNode>("stage_progress");
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_cont");
            _totalCardsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("cards_all_tf");
            _cardsCollectedText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("cards_collected_tf");
            _newCardsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("cards_new_tf");
            _buttonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("stage_btn");
            _indicatorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("stage_btn_cont");
            _newBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_badge");
            
            // The lambda reads _id when the click happens, so a later SetData changes the reported
            // id without rewiring the handler.
            _buttonNode.Clicked += () => OpenAlbumButtonClicked(_id);
        }

        /// <summary>
        /// Starting with an empty delegate lets the click handler invoke the event even when
        /// nothing has subscribed.
        /// </summary>
        public event Action<int> OpenAlbumButtonClicked = a => { };

        public void SetData(StageModel stageModel)
        {
            _id = stageModel.Id;

            // A completed stage shows the up2 button state, any other stage shows up.
            _buttonNode.ToState(stageModel.IsCompleted ? "up2" : "up");

            // The new badge stays hidden while a completion animation is pending, even when the
            // stage contains new stickers.
            SetNewIndicationState(stageModel.ContainsNewStickers && !stageModel.ShowCompleteAnimation);

            _iconStates.ToState($"icon_{stageModel.Id}");

            _progressNode.Numeric.SetValues(0, stageModel.StickersCompletedCount, stageModel.StickersCount);

            _cardsCollectedText.SetText(stageModel.StickersCompletedCount.ToString());

            _totalCardsText.SetText(stageModel.StickersCount.ToString());
        }

        public void BlockButton()
        {
            _buttonNode.BlockEvents = true;
        }

        public void UnblockButton()
        {
            _buttonNode.BlockEvents = false;
        }

        public void SetNewIndicationState(bool isNew)
        {
            _newBadgeStates.ToState(isNew ? "show_badge" : "no_badge");
        }

        public AbstractAction GetCollectAction()
        {
            return _indicatorStates.ChangeStateAndWait("card_lands");
        }

        public AbstractAction GetUpdateProgressAction(UpdatedStageProgressModel updatedStageProgress)
        {
            // Only a stage that becomes complete plays the button's complete state; otherwise a
            // zero-length empty action keeps the same sequence shape.
            var openButtonStateAction = updatedStageProgress.IsCompleted
                ? _buttonNode.ChangeStateAndWait("complete")
                : new EmptyIntervalAction(0);

            // This action is created first so its duration can also size the progress bar
            // animation.
            var updateBalanceStateAction = _indicatorStates.ChangeStateAndWait("update_balance");

            // Order: the new-cards text shows the new value. Then the balance state and the bar
            // fill run in parallel for the same duration. Only after that is the collected-count
            // text updated, and last comes the optional complete state.
            return new Sequence(
                new FuncAction(() => _newCardsText.SetText(updatedStageProgress.CurrentValue.ToCommaSeparatedString()),
                    true),
                new Parallel(updateBalanceStateAction,
                    new AnimateProgressBarValueAction(_progressNode, updatedStageProgress.CurrentValue,
                        updateBalanceStateAction.DurationInMilliseconds, MathHelper.LinearFloatInterpolationDelegate)),
                new FuncAction(() => _cardsCollectedText.SetText(updatedStageProgress.CurrentValue.ToCommaSeparatedString()), true),
                openButtonStateAction);
        }
    }
}
