/*
 * Hammer round bar with a single layout. One "modes" state holder switches between indicator mode,
 * a transition into progress mode, and the progress hit and win states. The indicator and progress
 * racks are bound to their own child nodes. A target node supplies the world position for the
 * progress target and plays its animation. Most methods forward to the racks or set states on the
 * modes holder. ProgressActivated is set only after the progress transition completes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public class HammerRoundBarViewNotMobile : UiControl, IHammerRoundBarView, IPromoTimerViewContainer
    {
        private const string IndicatorsStateId = "mode1";

        private const string ProgressTransitionStateId = "transition";
        private const string ProgressHitState = "mode2_hit";
        private const string ProgressDefaultState = "mode2";
        private const string ProgressWonState = "mode2_win";

        private const string BarModesComponentHolderId = "modes";
        private const string IndicatorsRackNodeId = "indicators";
        private const string ProgressRackNodeId = "progress_mode2";
        private const string TargetAnimStateId = "anim";

        private const string TargetNodeId = "target_ph";

        private readonly IControlComponentHolder _barModesComponentHolder;
        private readonly IHammerRoundBarIndicatorsRackComponent _indicatorsRackView;
        private readonly IHammerRoundBarProgressRackComponent _progressRackComponent;
        private readonly AbstractNode _targetNode;
        private readonly IControlComponentHolder _targetComponentHolder;

        public HammerRoundBarViewNotMobile(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _barModesComponentHolder = rootNode.FindById<IControlComponentHolder>(BarModesComponentHolderId);
            var indicatorsRackNode = rootNode.FindById<ContainerNode>(IndicatorsRackNodeId);
            _indicatorsRackView = new HammerRoundBarIndicatorsRackComponentNotMobile(indicatorsRackNode);
            var progressRackNode = rootNode.FindById<ContainerNode>(ProgressRackNodeId);
            _progressRackComponent = new HammerRoundBarProgressRackComponent(progressRackNode);
            _targetNode = rootNode.FindById<AbstractNode>(TargetNodeId);
            _targetComponentHolder = _targetNode.FindById<IControlComponentHolder>(TargetNodeId);

            // PromoTimerView wraps the whole root, whereas TryGetPromoTimerView builds a separate
            // component from the "promo" child node.
            PromoTimerView = new PromoTimerComponent(rootNode);
        }

        public IPromoTimerView PromoTimerView
        {
            get;
        }

        public bool ProgressActivated
        {
            get;
            private set;
        }

        /// <summary>
        /// Read from the target node's world transform on each access, so it reflects the node's
        /// current placement.
        /// </summary>
        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        public void ToIndicatorsMode()
        {
            // Snaps to indicator mode at once, without awaiting an animation.
            _barModesComponentHolder.ToState(IndicatorsStateId);
        }

        public async Task ToProgressModeAsync()
        {
            // The flag is set only once the transition task completes.
            await _barModesComponentHolder.ToStateAsync(ProgressTransitionStateId);
            ProgressActivated = true;
        }

        public Vector2D GetIndicatorTargetWorldPosition(int number)
        {
            // The number is 1-based; 0 or a number above the indicator count throws in the rack.
            return _indicatorsRackView.GetIndicator(number).TargetWorldPosition;
        }

        public void SetIndicatorsLimit(int amount)
        {
            // The rack throws when the amount exceeds the number of indicators found in the
            // layout.
            _indicatorsRackView.SetSupportIndicatorsAmount(amount);
        }

        public void SetProgressMax(int value)
        {
            _progressRackComponent.SetMaxValue(value);
        }

        public Task ShowProgressCompletedAnimationAsync()
        {
            return _barModesComponentHolder.ToStateAsync(ProgressWonState);
        }

        public async Task ShowProgressIncreasingAnimationAsync()
        {
            // Plays the hit state and then returns to the default progress state, each awaited in
            // order.
            await _barModesComponentHolder.ToStateAsync(ProgressHitState);
            await _barModesComponentHolder.ToStateAsync(ProgressDefaultState);
        }

        public void FillIndicator(int number)
        {
            // The rack discards the fill animation task, so this returns at once.
            _indicatorsRackView.FillIndicator(number);
        }

        public void PlayTargetAnimation()
        {
            _targetComponentHolder.ToState(TargetAnimStateId);
        }

        public void SetProgressStatic(int value)
        {
            _progressRackComponent.SetProgress(value);
        }

        public Task SetProgressAnimatedAsync(int fromValue, int toValue)
        {
            // Always animated here, taking UpdateProgressDurationMs, unlike the mobile view, which
            // sets the value directly while collapsed.
            return _progressRackComponent.SetProgressAnimatedAsync(fromValue, toValue);
        }

        public bool TryGetPromoTimerView(out IPromoTimerView view)
        {
            // A new component is built on each successful call; the method returns false with a
            // null view when no "promo" node exists.
            var promoRootNode = Content.FindById<ContainerNode>("promo");
            if (promoRootNode != null)
            {
                view = new PromoTimerComponent(promoRootNode);
                return true;
            }

            view = null;
            return false;
        }

        public bool TryGetPromoTimerHolder(out ContainerNode holder)
        {
            // True only when the content contains a "promotimer_ph" node.
            holder = Content.FindById<ContainerNode>("promotimer_ph");
            return holder != null;
        }
    }
}
