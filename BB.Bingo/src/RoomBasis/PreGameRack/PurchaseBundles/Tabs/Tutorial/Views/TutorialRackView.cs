/*
 * Drives the tutorial rack's scene nodes. The constructor looks up the intro button, the tutorial
 * state holder, the ribbon text and the mode-selector placeholder and state holder by node id. The
 * intro button's clicks are forwarded as TryNowClicked. A mode selector view is placed into the
 * placeholder once. The view keeps its own progress value and steps the selector up or down from
 * it, graying out the decrease button at the first mode and the increase button at the last.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views
{
    internal class TutorialRackView : UiControl, ITutorialRackView
    {
        /// <summary>
        /// Starts with an empty handler, so the click callback can invoke the event without a null
        /// check.
        /// </summary>
        public event Action TryNowClicked = () => {};

        private const int MinModeIndex = 0;

        private readonly IControlComponentHolder _tutorialStates;
        private readonly ContainerNode _modeSelectorPlaceholder;
        private readonly IControlComponentHolder _modeSelectorStates;
        private readonly AbstractTextRendererNode _ribbonTxt;

        /// <summary>
        /// Current mode index shown by the selector; it starts at 0 and only IncreaseMode,
        /// DecreaseMode and DecreaseProgressAnimationAsync change it.
        /// </summary>
        private int _currentProgressValue;
        private int _modesCount;

        public TutorialRackView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            AbstractButtonNode tryNowButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("btnIntro");
            tryNowButtonNode.Clicked += () =>
            {
                TryNowClicked();
            };

            _tutorialStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tutorial_states");
            _ribbonTxt = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("ribbon_txt");

            _modeSelectorPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("mode_selector_ph");
            _modeSelectorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mode_selector");
        }

        #region ITutorialRackView implementation

        public IModeSelectorView ModeSelector { get; private set; }

        /// <summary>
        /// Only the first call takes effect; later calls ignore both the view and the mode count.
        /// </summary>
        public void SetModeSelector(IModeSelectorView view, int modesCount)
        {
            if (ModeSelector == null)
            {
                ModeSelector = view;
                _modesCount = modesCount;

                _modeSelectorPlaceholder.AddChild(ModeSelector);
            }
        }

        public void ShowModeSelector()
        {
            ModeSelector.ShowContent();
            _modeSelectorStates.ToState("show");
        }

        public Task ShowStepAsync(int stepId)
        {
            // The tutorial state name is built from the step id, so step 2 moves the state holder
            // to "page2".
            return _tutorialStates.ToStateAsync($"page{stepId}");
        }

        public void HideStep(int stepId)
        {
            _tutorialStates.ToState($"hide_tooltip_{stepId}");
        }

        public void SetHeaderText(string headerText)
        {
            _ribbonTxt.SetText(headerText);
        }

        /// <summary>
        /// Decrements the value and disables both buttons before restyling them for the new index,
        /// then moves the selector down without awaiting an animation.
        /// </summary>
        public void DecreaseMode()
        {
            _currentProgressValue--;
            DisableProgressButtons();
            CheckProgressButtons(_currentProgressValue);

            ModeSelector.DecreaseModeTo(_currentProgressValue);
        }

        public void IncreaseMode()
        {
            // From 0 with three modes, the value becomes 1, the decrease button is set active and
            // the increase button stays active. The selector's increase task is not awaited.
            _currentProgressValue++;
            DisableProgressButtons();
            CheckProgressButtons(_currentProgressValue);

            ModeSelector.IncreaseModeToAsync(_currentProgressValue);
        }

        public void DisableProgressButtons()
        {
            ModeSelector.DecreaseButton.Disabled = true;
            ModeSelector.IncreaseButton.Disabled = true;
        }

        /// <summary>
        /// Steps down one index at a time and awaits each selector animation; from 3 to 1 it awaits
        /// DecreaseModeToAsync(2) and then DecreaseModeToAsync(1).
        /// </summary>
        public async Task DecreaseProgressAnimationAsync(int toValue)
        {
            while (_currentProgressValue != toValue)
            {
                _currentProgressValue--;
                await ModeSelector.DecreaseModeToAsync(_currentProgressValue);
            }
        }

        public void SetPuzzleCollectionMode()
        {
            _tutorialStates.ToStateSafe("puzzle");
        }

        /// <summary>
        /// With three modes, index 0 grays out the decrease button, index 2 grays out the increase
        /// button, and index 1 sets both active.
        /// </summary>
        private void CheckProgressButtons(int modeId)
        {
            if (modeId == MinModeIndex)
            {
                ModeSelector.DecreaseButton.SetGrayedOut();
            }
            else
            {
                ModeSelector.DecreaseButton.SetActive();
            }

            if (modeId == _modesCount - 1)
            {
                ModeSelector.IncreaseButton.SetGrayedOut();
            }
            else
            {
                ModeSelector.IncreaseButton.SetActive();
            }
        }

        #endregion
    }
}
