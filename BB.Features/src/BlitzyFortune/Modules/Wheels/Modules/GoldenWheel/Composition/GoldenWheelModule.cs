/*
 * Registers the golden wheel's two controllers and its four view types with the IoC container.
 * This lets the controllers and the wheels view factory resolve them.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views.Wedges;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Composition
{
    internal class GoldenWheelModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<GoldenWheelController>();
            container.RegisterController<GoldenWheelSummaryBannerController>();
            
            // The views are marked externally owned, so the container does not dispose them.
            // GoldenWheelController and GoldenWheelSummaryBannerController dispose their views in
            // OnDispose.
            container.Register<IGoldenWheelView, GoldenWheelView>().ExternallyOwned();
            container.Register<IGoldenWedgeView, GoldenWedgeView>().ExternallyOwned();
            container.Register<IGoldenBlackwhiteWedgeView, GoldenBlackwhiteWedgeView>().ExternallyOwned();
            container.Register<IGoldenWheelSummaryBannerView, GoldenWheelSummaryBannerView>().ExternallyOwned();
        }
    }
}
