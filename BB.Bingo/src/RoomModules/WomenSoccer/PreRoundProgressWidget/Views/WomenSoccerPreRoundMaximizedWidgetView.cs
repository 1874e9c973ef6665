/*
 * Builds the maximized progress popup: a horizontally scrolling map of the "content" progress bar,
 * milestone placeholders, a character marker and grand rewards. The constructor moves the map into
 * a new scroll area that is sized to the "race_container" placeholder and uses a bounce scroll
 * behaviour driven by the game's frame pulse. `SetProgress` writes one value to the map bar, the
 * scroll area and the character bar so they stay in step. The popup behaviour calls `ShowAsync`
 * and `HideAsync` to play the wrap and unwrap states.
 */
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using Monosyne.Content;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3.Widgets;
using BB.Assets.Nodes;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundMaximizedWidgetView : Popup<Monosyne.Unit>, IWomenSoccerPreRoundMaximizedWidgetView
    {
        #region Fields

        private readonly IControlComponentHolder _popupStates;

        private readonly ProgressBarNode _characterProgressBar;
        private readonly IControlComponentHolder _characterStates;

        private readonly BounceableScrollBehavior _scrollBehavior;
        private readonly ProgressScrollAreaNode _mapScrollAreaNode;
        private readonly ContainerNode _milestonesPlaceholder;

        #endregion

        #region Constructors

        public WomenSoccerPreRoundMaximizedWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var placeHolderNode = _rootNode.FindByIdAndVerify<ContainerNode>("race_container");

            // The scroll viewport takes the placeholder's size, while `ContentSize` below takes
            // the full map's size; scrolling covers the difference between the two.
            var placeholderSize = placeHolderNode.BoundingRect.Size();
            _mapScrollAreaNode = new ProgressScrollAreaNode(rootNode.Game, placeholderSize, 0)
            {
                BoundingRect = new Rectangle(placeholderSize),
                HorizontalBar = (AbstractScrollBarNode)rootNode.FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar"),
            };

            // This one behaviour instance is kept in a field so that `SetupScrollBehaviour` can
            // retune the live scroll area.
            _scrollBehavior = new BounceableScrollBehavior(rootNode.Game.FramePulse);
            _mapScrollAreaNode.ScrollBehaviour = _scrollBehavior;

            var progressView = rootNode.FindByIdAndVerify<ProgressBarNode>("content");
            _mapScrollAreaNode.ContentSize = progressView.BoundingRect.Size();
            _mapScrollAreaNode.HProgressNode = progressView;
            // The scroll area is attached only after its content and progress node are set, so it
            // is complete when it enters the scene.
            placeHolderNode.AddChild(_mapScrollAreaNode);

            _milestonesPlaceholder = progressView.FindByIdAndVerify<ContainerNode>("ms_ph_start");
            var milestonesPlaceholderEndNode = progressView.FindByIdAndVerify<ContainerNode>("ms_ph_finish");

            // The milestone span is measured inside the scrolling map, so milestone views added by
            // `AddMilestoneViews` move with the map.
            MilestonesPlaceholderLength = milestonesPlaceholderEndNode.TransformModel.PositionX - _milestonesPlaceholder.TransformModel.PositionX;
            MilestonesPlaceholderHeight = milestonesPlaceholderEndNode.TransformModel.PositionY - _milestonesPlaceholder.TransformModel.PositionY;
            
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");

            _characterProgressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("user");
            _characterStates = _characterProgressBar.FindByIdAndVerify<IControlComponentHolder>("character");
            // This component is found from the popup root, separately from the map's own milestone
            // placeholders above.
            ProgressBarComponent = new WomenSoccerPreRoundMaximizedWidgetProgressBarComponent(_rootNode.FindByIdAndVerify<AbstractNode>("tier_progress"));

            GrandRewardsComponent = progressView.FindAndWrapWithRewardsComponent("rewards_states");

            HandleCloseButton(_rootNode.FindByIdAndVerify<ButtonNode>("close_btn"));
        }

        #endregion

        #region IWomenSoccerPreRoundMaximizedWidgetView implementation

        public IWomenSoccerPreRoundMaximizedWidgetProgressBarComponent ProgressBarComponent { get; }
        public IRewardsComponent GrandRewardsComponent { get; }

        public float MilestonesPlaceholderLength { get; }
        public float MilestonesPlaceholderHeight { get; }
        #endregion

        /// <summary>
        /// The value goes to the map bar's numeric value, to the scroll area's `HProgress` and to
        /// the character bar, so all three must use the same scale.
        /// </summary>
        public void SetProgress(float value)
        {
            _mapScrollAreaNode.HProgressNode.Numeric.Value = value;
            _mapScrollAreaNode.HProgress = value;

            _characterProgressBar.Numeric.Value = value;
        }

        public void SetupScrollBehaviour(float damping, float resistance)
        {
            _scrollBehavior.Damping = damping;
            _scrollBehavior.Resistance = resistance;
        }

        /// <summary>
        /// When `newAnimation` is false the state is "unwrap"; when it is true the state is
        /// "unwrap_b". `HideAsync` uses the matching "wrap" pair.
        /// </summary>
        public Task ShowAsync(bool newAnimation = false)
        {
            if (!newAnimation)
            {
                return _popupStates.ToStateAsync("unwrap");
            }
            return _popupStates.ToStateAsync("unwrap_b");
        }

        public Task HideAsync(bool newAnimation = false)
        {
            if (!newAnimation)
            {
                return _popupStates.ToStateAsync("wrap");
            }
            return _popupStates.ToStateAsync("wrap_b");
        }

        public void AddMilestoneViews(IWomenSoccerPreRoundMaximizedWidgetMilestoneView[] views)
        {
            views.ForEach(x => _milestonesPlaceholder.AddChild((IContentView)x));
        }

        /// <summary>
        /// The state name is built from the index; for example, 2 becomes "mode_2", so the index
        /// must match a state defined in the character holder.
        /// </summary>
        public void SetMode(int modeIndex)
        {
            _characterStates.ToState($"mode_{modeIndex}");
        }
    }
}
