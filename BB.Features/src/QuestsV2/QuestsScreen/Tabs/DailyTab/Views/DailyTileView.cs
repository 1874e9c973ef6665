/*
 * View of one daily quest tile. It finds the status switcher, the progress bar and three
 * placeholders for style views, and re-raises the reward button's click as its own Clicked event.
 * SetupProgress applies progress numbers and completion state from a view model. SetupStyleUi
 * swaps the three style views, one per placeholder, keeping each current view so the next swap can
 * remove it.
 */
using System;
using BB.Assets;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views
{
    internal class DailyTileView : ContentView, IDailyTileView
    {
        public string ViewId { get; set; }
        /// <summary>
        /// Starts with an empty delegate, so it can be invoked without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action Clicked = delegate { };

        private readonly IControlComponentHolder _questStatusStates;
        private readonly IQuestTileProgressBarComponent _progressBarComponent;
        private readonly ContainerNode _titleImagePlaceholder;
        private readonly ContainerNode _targetIconPlaceholder;
        private readonly ContainerNode _rewardIconPlaceholder;

        /// <summary>
        /// Style views now placed in each placeholder, kept so the next SetupStyleUi call can
        /// remove them; null until first set.
        /// </summary>
        private IContentView _titleImageView;
        private IContentView _targetIconView;
        private IContentView _rewardIconView;

        public DailyTileView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            Func<ContainerNode, IQuestTileProgressBarComponent> progressComponentFactory) : base(rootNode, contentManager)
        {
            _questStatusStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("quest_status_states");
            _titleImagePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("city_mode_indication_ph");
            _targetIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("target_icon_ph");
            _rewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_ph");
            // The progress bar component is built from the tile root by the injected factory.
            _progressBarComponent = progressComponentFactory.Invoke(rootNode);

            // The button's click is forwarded to this view's Clicked event, so subscribers listen
            // to the view rather than the button node.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("reward_btn").Clicked += () => Clicked.Invoke();
        }

        public void SetupProgress(DailyQuestTileViewModel viewModel)
        {
            _progressBarComponent.SetupProgress(viewModel.TileProgressBarModel);
            // Completion selects the status state: IsCompleted true gives "completed", false gives
            // "uncompleted".
            _questStatusStates.ToState(viewModel.IsCompleted ? "completed" : "uncompleted");
        }

        public void SetupStyleUi(IContentView titleView, IContentView targetView, IContentView rewardView)
        {
            ReplaceStyleUiView(_titleImagePlaceholder, titleView, ref _titleImageView);
            ReplaceStyleUiView(_targetIconPlaceholder, targetView, ref _targetIconView);
            ReplaceStyleUiView(_rewardIconPlaceholder, rewardView, ref _rewardIconView);
        }

        /// <summary>
        /// Removes the previous view from the placeholder and stores the new one through ref, so
        /// the caller's field tracks it. The new view is added only when non-null, so passing null
        /// leaves the placeholder empty.
        /// </summary>
        private static void ReplaceStyleUiView(ContainerNode placeholder, IContentView newStyleUiView, ref IContentView styleUiView)
        {
            placeholder.RemoveChild(styleUiView);
            styleUiView = newStyleUiView;
            if (styleUiView != null)
            {
                placeholder.AddChild(styleUiView);
            }
        }
    }
}
