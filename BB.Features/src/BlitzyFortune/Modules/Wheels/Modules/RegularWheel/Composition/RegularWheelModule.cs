/*
 * Registers the regular wheel's two controllers, its views and its animator with the container.
 * Every view is registered as externally owned, so the container does not dispose it; the
 * controller disposes its wheel view itself. The animator gets one instance per lifetime scope
 * tagged "BlitzyFortune.Scope". The controller and anything else resolved in that scope therefore
 * share the unlock animations registered on it.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Animations;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Wedges;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Composition
{
    internal class RegularWheelModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<RegularWheelController>();
            container.RegisterController<RegularSummaryBannerController>();
            container.Register<IRegularSummaryBannerView, RegularSummaryBannerView>().ExternallyOwned();
            container.Register<IRegularWheelAnimator, RegularWheelAnimator>().InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");
            container.Register<IRegularInnerWedgeView, RegularInnerWedgeView>().ExternallyOwned();
            container.Register<IRegularOuterWedgeView, RegularOuterWedgeView>().ExternallyOwned();
            container.Register<IRegularBlackwhiteInnerWedgeView, RegularBlackwhiteInnerWedgeView>().ExternallyOwned();
            container.Register<IRegularBlackwhiteOuterWedgeView, RegularBlackwhiteOuterWedgeView>().ExternallyOwned();
            container.Register<IRegularOuterWheelView, RegularOuterWheelView>().ExternallyOwned();
            container.Register<IEliteBannerView, EliteBannerView>().ExternallyOwned();
        }
    }
}
