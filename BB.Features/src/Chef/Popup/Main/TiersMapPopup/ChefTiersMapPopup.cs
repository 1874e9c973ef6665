/*
 * Shows a horizontally scrolling map of tiers as two stacked tables bound to the same table model:
 * a bottom layer of content item views and a top layer of tier item views with matching column
 * widths. Scrolling either layer copies the offset to the other, and each bottom-layer scroll also
 * shifts the user avatar container. Initialize must run before Setup, because Setup writes to the
 * avatar that Initialize creates, and the animation methods read the view model from Setup and the
 * UI config from Initialize. Animations go through the view model, while the popup's own state
 * holders handle show, hide, sound and the leaderboard button.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    internal class ChefTiersMapPopup : Popup<Unit>, IChefTiersMapPopup
    {
        private readonly IUiFactory _uiFactory;

        private readonly IControlComponentHolder _containerStates;
        private readonly IControlComponentHolder _progressSoundStates;
        private readonly TableNode _bottomLayerTableNode;
        private readonly TableNode _topLayerTableNode;
        private readonly ContainerNode _bottomTableNodePlaceholder;
        private readonly ContainerNode _topTableNodePlaceholder;
        private readonly ContainerNode _userAvatarContainer;
        /// <summary>
        /// Design-time X of the avatar container; the avatar's X is always this value minus the
        /// bottom table's X offset, so it moves with the content.
        /// </summary>
        private readonly float _userAvatarContainerPositionOffset;
        private readonly IControlComponentHolder _leaderboardButtonStates;

        /// <summary>
        /// Set only while the top layer pushes its offset into the bottom layer, so the bottom
        /// layer's Scroll handler does not write that offset back to the top layer.
        /// </summary>
        private bool _ignoreTopLayerTableUpdate;
        private ChefTiersMapPopupViewModel _viewModel;
        private ChefTiersMapPopupUserAvatarView _userAvatar;
        private ChefTiersMapPopupUiConfig _uiConfig;

        public event Action<int> TierButtonClicked = _ => { };
        public event Action InfoButtonClicked = () => { };
        public event Action LeaderboardButtonClicked = () => { };
        public event Action PopupShowed = () => { };

        public ChefTiersMapPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory)
            : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;

            _containerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("container");
            _progressSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_sound");

            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            HandleCloseButton(closeButton);

            _userAvatarContainer = rootNode.FindByIdAndVerify<ContainerNode>("player_frame_ph");
            // Read before any scrolling moves the container, so it holds the unscrolled position.
            _userAvatarContainerPositionOffset = _userAvatarContainer.TransformModel.PositionX;

            var slideBounds = rootNode.FindByIdAndVerify<AbstractNode>("slide_bounds");
            _bottomTableNodePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("content_ph");
            // Each column of the bottom table is as wide as the "slide_bounds" node.
            _bottomLayerTableNode = CreateTableNode(
                _bottomTableNodePlaceholder,
                _bottomTableNodePlaceholder.BoundingRect,
                slideBounds.BoundingRect.Width,
                rootNode.FindByIdAndVerify<AbstractNode>("view").BoundingRect); // visible slide area for top layer table
            _bottomLayerTableNode.Scroll += OnBottomLayerTableScroll;

            _topTableNodePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tier_ph");
            // Built after the bottom table and copying its bounding rect and column width, so each
            // tier column sits exactly over its content column; only touches inside the tier
            // placeholder reach it.
            _topLayerTableNode = CreateTableNode(
                _topTableNodePlaceholder,
                _bottomLayerTableNode.BoundingRect,
                _bottomLayerTableNode.DefaultColumnWidth,
                _topTableNodePlaceholder.BoundingRect);
            // The top layer is followed through its scroll behaviour's ChangePosition event, while
            // the bottom layer uses the table's Scroll event.
            _topLayerTableNode.ScrollBehaviour.ChangePosition += OnTopLayerTableScroll;

            var leaderboardButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("leaderboard_btn");
            leaderboardButton.Clicked += DispatchLeaderboardClicked;
            _leaderboardButtonStates = leaderboardButton;
        }

        public void Initialize(
            string contentItemPath,
            string benefitItemPath,
            string tierItemPath,
            string userAvatarPath,
            ChefTiersMapPopupUiConfig uiConfig)
        {
            _uiConfig = uiConfig;

            // Both tables show the same content item view models but build different views for
            // them from the given asset paths.
            _bottomLayerTableNode.Binding = new TableNodeBindingBuilder()
                .Add<ChefTiersMapPopupContentItemViewModel, ChefTiersMapPopupContentItemView>(
                    () => _uiFactory.Create<ChefTiersMapPopupContentItemView>(contentItemPath), 3)
                .Build();

            _topLayerTableNode.Binding = new TableNodeBindingBuilder()
                .Add<ChefTiersMapPopupContentItemViewModel, ChefTiersMapPopupTierItemView>(
                    () => _uiFactory.Create<ChefTiersMapPopupTierItemView>(tierItemPath), 3)
                .Build();

            // Needs the bottom table's column width, which the constructor has already set.
            InitializeUserAvatar(userAvatarPath);
        }

        public void Setup(ChefTiersMapPopupViewModel viewModel)
        {
            _viewModel = viewModel;
            // Relays the view model's tier click ids to this popup's TierButtonClicked event.
            _viewModel.TierButtonClicked += id => TierButtonClicked(id);

            _bottomLayerTableNode.DataModel = _viewModel.ContentItemsTableModel;
            _topLayerTableNode.DataModel = _viewModel.ContentItemsTableModel;

            // The start offset comes from GetOffsetToTierIndex; with TierIndexToShow 3 and a
            // column width of 200, both layers start at X = 400.
            var tableOffset = new Vector2D(GetOffsetToTierIndex(_viewModel.TierIndexToShow), 0);
            _bottomLayerTableNode.ContentOffset = tableOffset;
            _bottomLayerTableNode.ScrollTo(tableOffset);

            _topLayerTableNode.ContentOffset = tableOffset;
            _topLayerTableNode.ScrollTo(tableOffset);

            // Same formula as in OnBottomLayerTableScroll, so the avatar starts where a scroll to
            // this offset would leave it.
            _userAvatarContainer.TransformModel.PositionX = -tableOffset.X + _userAvatarContainerPositionOffset;
            _userAvatar.Setup(_viewModel.UserAvatarViewModel);

            _leaderboardButtonStates.ToState(viewModel.ShouldShowLeaderBoardButton ? "up" : "hide");
        }

        public async Task AnimateTierLevelUpAsync(TierLevelUpProgressModel levelUpModel)
        {
            // Duration scales with the progress left in the current tier: at Progress 40, a pace
            // of 10 ms per percent and 500 extra ms gives (100 - 40) * 10 + 500 = 1100 ms; the int
            // cast drops any fraction.
            var scrollSpeedMs = (int)((100 - _viewModel.CurrentTierViewModel.Progress) *
                                 _uiConfig.LevelUpScrollPaceMsPerPercent) +
                                _uiConfig.LevelUpScrollExtraDurationMs;
            // Started without awaiting, so the scroll runs alongside the progress and level-up
            // animations and is awaited only at the end.
            var scrollTask =
                AnimateScrollToTierIndexAsync(
                    _viewModel.TiersMapModel.GetTierIndexById(levelUpModel.Tier.Id),
                    scrollSpeedMs);

            _progressSoundStates.ToState("on");
            // Runs in strict order: progress up to the level-up, the level-up itself, then
            // progress in the new tier.
            await _viewModel.TriggerTierProgressAnimationAsync(levelUpModel.BeforeLevelUpAnimationModel);
            await _viewModel.TriggerTierLevelUpAsync();
            await _viewModel.TriggerTierProgressAnimationAsync(levelUpModel.AfterLevelUpAnimationModel);

            await scrollTask;
        }

        public bool TryGetMidTierGiftViewToAnimate(
            MidTierGiftProgressModel progressModel,
            out IChefTiersMapMidTierGiftView giftView)
        {
            var currentTierViewModel = _viewModel.CurrentTierViewModel;
            // Matches the current tier's view model by reference among the top layer's views; when
            // no such view is found, the method returns false with a null gift view.
            if (_topLayerTableNode.TryFindView<ChefTiersMapPopupTierItemView, ChefTiersMapPopupContentItemViewModel>(
                m => m == currentTierViewModel,
                out var tierView))
            {
                giftView = tierView.GetMidTierGiftViewToAnimate(progressModel);
                return true;
            }

            giftView = null;
            return false;
        }

        public Task AnimateMidTierProgressAsync(MidTierGiftProgressModel giftModel)
        {
            return _viewModel.TriggerTierProgressAnimationAsync(giftModel.AnimationModel);
        }

        public async Task AnimateTierProgressAsync(TierProgressModel progressModel)
        {
            await _viewModel.TriggerTierProgressAnimationAsync(progressModel.AnimationModel);
            // The delay is optional and is timed on the placeholder's frame pulse.
            if (progressModel.AnimationModel.PostAnimationDelayMs > 0)
            {
                await GameTimer.Wait(progressModel.AnimationModel.PostAnimationDelayMs, _bottomTableNodePlaceholder.GetFramePulse());
            }
        }

        public async Task ShowAsync()
        {
            // PopupShowed fires only after the show transition has finished.
            await _containerStates.ToStateAsync("show");
            PopupShowed();
        }

        public void TriggerIdleAnimations()
        {
            _viewModel.TriggerIdleAnimations();
        }

        public Task HideAsync()
        {
            return _containerStates.ToStateAsync("hide");
        }

        public void ScrollToTier(int tierIndex)
        {
            // Only the bottom layer's offset is set here, directly and without ScrollTo.
            _bottomLayerTableNode.ContentOffset = new Vector2D(GetOffsetToTierIndex(tierIndex), 0);
        }

        protected override void OnDispose()
        {
            // Detaches both tables from the placeholders they were added to in CreateTableNode.
            _bottomTableNodePlaceholder.RemoveChild(_bottomLayerTableNode);
            _topTableNodePlaceholder.RemoveChild(_topLayerTableNode);
        }

        private void DispatchLeaderboardClicked()
        {
            LeaderboardButtonClicked();
        }

        private void OnBottomLayerTableScroll(Vector2D position)
        {
            if (!_ignoreTopLayerTableUpdate)
            {
                _topLayerTableNode.ContentOffset = position;
            }

            // Runs for every bottom-layer scroll, including ones caused by the top layer, so the
            // avatar tracks both.
            _userAvatarContainer.TransformModel.PositionX = -position.X + _userAvatarContainerPositionOffset;
        }

        private void OnTopLayerTableScroll(Vector2D position)
        {
            // The flag brackets the assignment so any bottom-layer Scroll raised by it does not
            // write back into the top layer and start a loop.
            _ignoreTopLayerTableUpdate = true;
            _bottomLayerTableNode.ContentOffset = position;
            _ignoreTopLayerTableUpdate = false;
        }

        private TableNode CreateTableNode(
            ContainerNode placeholder,
            Rectangle boundingRect,
            int defaultColumnWidth,
            Rectangle touchableArea)
        {
            var tableNode = new TableNode(Game)
            {
                BoundingRect = boundingRect,
                DefaultColumnWidth = defaultColumnWidth,
                DefaultColumnResizeMode = ResizeMode.FitToParent,
                TouchableArea = touchableArea
            };
            placeholder.AddChild(tableNode);

            ((BounceableScrollBehavior)(object)tableNode.ScrollBehaviour).Resistance = 0;
            return tableNode;
        }

        private Task AnimateScrollToTierIndexAsync(int tierIndex, int duration)
        {
            // Tweens the bottom layer's X offset from its current value to the target tier's
            // offset with a quad ease-out, writing the offset on each frame of the content's frame
            // pulse.
            var animator = new Animator(Content.GetFramePulse());
            animator.LinearInterpolation(
                duration,
                _bottomLayerTableNode.ContentOffset.X,
                GetOffsetToTierIndex(tierIndex),
                p => _bottomLayerTableNode.ContentOffset = new Vector2D(p, 0),
                Quad.EaseOutOnUnitIntervalDelegate);

            return animator.AnimateAsync();
        }

        private float GetOffsetToTierIndex(int tierIndex)
        {
            // Leaves one column to the left of the target tier and clamps at zero: indices 0 and 1
            // both give 0, and index 4 with a 200 column width gives 600.
            return Math.Max(0, tierIndex - 1) * _bottomLayerTableNode.DefaultColumnWidth;
        }

        private void InitializeUserAvatar(
            string userAvatarPath)
        {
            _userAvatar = _uiFactory.Create<ChefTiersMapPopupUserAvatarView>(userAvatarPath);
            // The avatar gets the bottom table's column width, the same width used for tier
            // offsets.
            _userAvatar.Initialize(_bottomLayerTableNode.DefaultColumnWidth);
            _userAvatarContainer.AddChild(_userAvatar);
        }
    }
}
