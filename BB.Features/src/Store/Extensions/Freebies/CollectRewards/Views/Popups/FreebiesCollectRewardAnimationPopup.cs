/*
 * Hosts the collect-reward animation. It holds the reward icon, the amount text and a state holder
 * for showing and hiding the reward, and it receives the flying box view and the VIP icon views
 * from outside. When those views are set, the popup converts placeholder positions to world
 * coordinates and exposes start and finish points, so a caller can move the box and the icon
 * between them. The popup ignores the back button and closes itself with Unit.Nothing as soon as
 * showing begins.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups
{
    internal class FreebiesCollectRewardAnimationPopup : Popup<Unit>, IFreebiesCollectRewardAnimationPopup
    {
        private readonly IControlComponentHolder _rewardStates;
        private readonly ContainerNode _rewardIconPlaceholder;
        private readonly ContainerNode _boxPlaceholder;
        private readonly AbstractTextRendererNode _rewardAmountText;
        /// <summary>
        /// The start placeholder belongs to another view and is passed in through
        /// SetBoxAnimationView.
        /// </summary>
        private ContainerNode _startBoxFlyingPlaceholder;
        private IFreebiesVipIconOverlayView _vipIconOverlayView;

        public FreebiesCollectRewardAnimationPopup(
            ContainerNode rootNode, 
            Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_states");
            _rewardAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_amount_text");
            _rewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_ph");
            _boxPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("box_ph");
            // This container is what actually moves: SetBoxAnimationView puts it at the start
            // point and adds the box view into it.
            SetBoxPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("set_box_ph");
            
            IgnoreBackButton();
        }

        public IFreebiesRewardBoxAnimationView BoxView { get; private set; }
        public IFreebiesVipIconView VipIconAnimationView { get; private set; }
        public ContainerNode SetBoxPlaceholder { get; }
        /// <summary>
        /// These four world positions are filled by SetBoxAnimationView and
        /// SetVipIconAnimationViews, and they keep their default values until those methods are
        /// called.
        /// </summary>
        public Vector2D StartBoxFlyingWorldPosition { get; private set; }
        public Vector2D FinishBoxFlyingWorldPosition { get; private set; }
        public Vector2D StartVipIconWorldPosition { get; private set; }
        public Vector2D FinishVipIconWorldPosition { get; private set; }

        public void SetBoxAnimationView(IFreebiesRewardBoxAnimationView boxView, ContainerNode startPlaceholder)
        {
            _startBoxFlyingPlaceholder = startPlaceholder;
            // Converting through the parent turns each placeholder's local position into world
            // space, so points taken from different layouts can be used together. startPlaceholder
            // must already have a parent.
            StartBoxFlyingWorldPosition = _startBoxFlyingPlaceholder.Parent.CalculateLocalToWorld(_startBoxFlyingPlaceholder.TransformModel.Position);
            FinishBoxFlyingWorldPosition = _boxPlaceholder.Parent.CalculateLocalToWorld(_boxPlaceholder.TransformModel.Position);
            // The container is placed at the start point before the box is added, so the box first
            // appears where its flight begins.
            SetBoxPlaceholder.TransformModel.Position = StartBoxFlyingWorldPosition;
            
            BoxView = boxView;
            SetBoxPlaceholder.AddChild(BoxView);
        }
        
        public void SetRewardIcon(IContentView rewardView)
        {
            _rewardIconPlaceholder.AddWithScaling(rewardView, StretchMode.AspectFill);
        }

        public void SetVipIconAnimationViews(IFreebiesVipIconView vipIconView, IFreebiesVipIconOverlayView vipIconOverlay)
        {
            VipIconAnimationView = vipIconView;
            _vipIconOverlayView = vipIconOverlay;
            
            // The icon content is moved to the overlay's start point before either view is added.
            // The overlay is added first and the icon after it.
            VipIconAnimationView.Content.TransformModel.Position = _vipIconOverlayView.StartPlaceholder.Parent.CalculateLocalToWorld(_vipIconOverlayView.StartPlaceholder.TransformModel.Position);
            this.AddChild(_vipIconOverlayView);
            this.AddChild(VipIconAnimationView);
            // This is the same start point that was just given to the icon. The finish point comes
            // from the overlay's second marker.
            StartVipIconWorldPosition = _vipIconOverlayView.StartPlaceholder.Parent.CalculateLocalToWorld(_vipIconOverlayView.StartPlaceholder.TransformModel.Position);
            FinishVipIconWorldPosition = _vipIconOverlayView.FinishPlaceholder.Parent.CalculateLocalToWorld(_vipIconOverlayView.FinishPlaceholder.TransformModel.Position);
        }

        public void SetRewardAmountText(string amountText)
        {
            _rewardAmountText.SetText(amountText);
        }

        public AbstractIntervalAction GetShowRewardAction()
        {
            return _rewardStates.ChangeStateAndWait("show");
        }

        public AbstractIntervalAction GetHideRewardAction()
        {
            // Jumping to "static" first makes the hide animation start from one fixed state,
            // wherever the show animation had got to.
            _rewardStates.ToState("static");
            return _rewardStates.ChangeStateAndWait("hide");
        }

        protected override void OnShowing()
        {
            base.OnShowing();

            // Closing right after base.OnShowing means the popup never waits for a user choice;
            // its result is always Unit.Nothing.
            DoClose(Unit.Nothing);
        }
    }
}
