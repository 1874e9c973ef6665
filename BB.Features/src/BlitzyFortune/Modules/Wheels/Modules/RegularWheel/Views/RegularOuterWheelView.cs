/*
 * Extends the outer wheel with an elite banner slot and an elite overlay. LockEliteWheel covers
 * the elite part, and the unlock, hide and show actions run the overlay and the banner together
 * with the base wheel animations. EliteBanner must be assigned before Hide or any of these actions
 * are used, since each of them calls into it.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.MonosyneExt;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views
{
    internal class RegularOuterWheelView : OuterWheelViewBase, IRegularOuterWheelView
    {
        private readonly ContainerNode _eliteBannerPlaceholder;
        private readonly IControlComponentHolder _eliteOverlayStates;
        private readonly IControlComponentHolder _eliteOverlayVisibilityStates;

        private IEliteBannerView _eliteBanner;

        public RegularOuterWheelView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _eliteBannerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("elite_banner_ph");
            _eliteOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("elite_overlay_states");
            _eliteOverlayVisibilityStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("elite_overlay_visibility_states");
            // Picks the regular-wheel look for the won-wedge dividers once, at construction.
            WonWedgeCelebrationDividersStates.ToState("regular_wheel");
        }

        public IEliteBannerView EliteBanner
        {
            get { return _eliteBanner; }
            // Each assignment adds the given view as a child of the placeholder.
            set
            {
                _eliteBanner = value;
                _eliteBannerPlaceholder.AddChild(_eliteBanner);
            }
        }

        public void LockEliteWheel()
        {
            _eliteOverlayStates.ToState("on");
        }

        /// <summary>
        /// Redraw is switched to every frame for the two parallel unlock animations and back to
        /// once afterwards, so the animations are drawn while they run.
        /// </summary>
        public AbstractAction GetUnlockEliteWheelAction()
        {
            return new Sequence(
                new FuncAction(SwitchOnRedrawMode),
                new Parallel(
                    _eliteOverlayStates.GetActionToChangeStateAndWait("unlock"),
                    EliteBanner.GetUnlockBannerAction()
                ),
                new FuncAction(SwitchOffRedrawMode)
            );
        }

        /// <summary>
        /// Hides the banner and the elite overlay instantly, before the base wheel state is set.
        /// </summary>
        public override void Hide()
        {
            EliteBanner.HideBanner();
            _eliteOverlayVisibilityStates.ToState("hidden");
            base.Hide();
        }

        public override AbstractAction GetHideWheelAction()
        {
            return new Parallel(
                base.GetHideWheelAction(),
                _eliteOverlayVisibilityStates.GetActionToChangeStateAndWait("hide"),
                EliteBanner.GetHideBannerAction()
            );
        }

        public override AbstractAction GetShowWheelAction()
        {
            return new Parallel(
                base.GetShowWheelAction(),
                _eliteOverlayVisibilityStates.GetActionToChangeStateAndWait("show"),
                EliteBanner.GetShowBannerAction()
            );
        }
    }
}
