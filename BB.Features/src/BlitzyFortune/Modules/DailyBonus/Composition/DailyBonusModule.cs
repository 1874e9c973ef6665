/*
 * Registers the daily bonus controller, path resolver, views, factories and collect animator in
 * the IoC container. The path resolver is exposed under both of its interfaces, so one
 * registration supplies the bundle id as well as the asset paths.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Common;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Controllers;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.Animations;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Composition
{
    internal class DailyBonusModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<DailyBonusController>();
            
            container.Register<DailyBonusPathResolver>()
                .As<IDailyBonusPathResolver>()
                .As<IBlitzyFortuneBundleIdProvider>();

            // Views are marked externally owned, so the container does not dispose them. The
            // controller disposes the popup and fly-item views itself in OnDispose.
            container.Register<IDailyBonusView, DailyBonusView>().ExternallyOwned();
            container.Register<ICoinsFlyItemView, CoinsFlyItemView>().ExternallyOwned();
            container.Register<ICreditsFlyItemView, CreditsFlyItemView>().ExternallyOwned();
            
            container.Register<IFlyItemViewFactory, FlyItemViewFactory>();
            container.Register<ICollectCreditsCoinsAnimator, CollectCreditsCoinsAnimator>();
            container.Register<IDailyBonusViewFactory, DailyBonusViewFactory>();
        }
    }
}
