/*
 * Registers the daily wheel tab controller, its supporting services and its views in the container
 * builder.
 */
using BB.Features.Composition.Infra;
using BB.Features.DailyWheel.Controllers;
using BB.Features.DailyWheel.Views;
using BB.Features.DailyWheel.Views.Fireworks;
using Ioc;

namespace BB.Features.DailyWheel.Composition
{
    class DailyWheelModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The tab controller goes through RegisterController rather than the plain Register
            // used for everything else.
            builder.RegisterController<DailyBonusWheelTabController>();

            builder.Register<IDailyBonusBannerPathResolver, DailyBonusBannerPathResolver>();
            builder.Register<IDailyWheelRemoteResoucesBundlesContainer, DailyWheelRemoteResoucesBundlesContainer>();

            // From here on every registration is marked ExternallyOwned; the resolver and bundles
            // container above are not.
            builder.Register<IDailyWheelView, DailyWheelView>()
                .ExternallyOwned();

            builder.Register<ICircleView, CircleView>()
                .ExternallyOwned();

            builder.Register<IWedgeBackgroundView, WedgeBackgroundView>()
                .ExternallyOwned();

            builder.Register<INextLevelTooltip, NextLevelTooltip>()
                .ExternallyOwned();

            builder.Register<IDailyWheelSettings, DailyWheelSettings>()
                .ExternallyOwned();

            builder.Register<IFireworksProcessor, FireworksProcessor>()
                .ExternallyOwned();

            builder.Register<IPetardView, PetardView>()
                .ExternallyOwned();
        }
    }
}
