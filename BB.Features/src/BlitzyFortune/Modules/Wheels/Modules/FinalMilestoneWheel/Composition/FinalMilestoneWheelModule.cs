/*
 * Registers the final milestone wheel feature with the container: its two controllers, its wedge,
 * wheel and banner views, and the wheel animator. Each view registration except the animator's is
 * marked ExternallyOwned, and the controllers in this feature dispose the views they hold in their
 * own OnDispose methods.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Animations;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Composition
{
    internal class FinalMilestoneWheelModule : ICompositionModule
    {
        /// <summary>
        /// Registration order does not matter here; each interface maps to exactly one
        /// implementation, so resolving any of these interfaces yields the class paired with it
        /// below.
        /// </summary>
        public void Load(ContainerBuilder container)
        {
            // Controllers
            container.RegisterController<FinalMilestoneWheelController>();
            container.RegisterController<FinalMilestoneSummaryBannerController>();
            
            // Views
            container.Register<IFinalMilestoneSummaryBannerView, FinalMilestoneSummaryBannerView>()
                .ExternallyOwned();
            
            // FinalMilestoneWheelAnimator has no fields, so one instance carries no state between
            // the animations it plays.
            container.Register<IFinalMilestoneWheelAnimator, FinalMilestoneWheelAnimator>();
            
            container.Register<IFinalMilestoneOuterWedgeView, FinalMilestoneOuterWedgeView>()
                .ExternallyOwned();
            container.Register<IFinalMilestoneInnerWedgeView, FinalMilestoneInnerWedgeView>()
                .ExternallyOwned();
            
            container.Register<IFinalMilestoneBlackwhiteOuterWedgeView, FinalMilestoneBlackwhiteOuterWedgeView>()
                .ExternallyOwned();
            container.Register<IFinalMilestoneBlackwhiteInnerWedgeView, FinalMilestoneBlackwhiteInnerWedgeView>()
                .ExternallyOwned();

            container.Register<IFinalMilestoneOuterWheelView, FinalMilestoneOuterWheelView>()
                .ExternallyOwned();
            
            container.Register<IFinalMilestoneWheelBannerView, FinalMilestoneWheelBannerView>()
                .ExternallyOwned();            
        }
    }
}
