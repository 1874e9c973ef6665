/*
 * Registers the level-up feature. It includes a level-up service shared within each
 * "Authenticated" scope and a level-up command chosen by condition. It also adds the old and new
 * popups, the fly and star views, and the path resolver and factories. Four reward animators are
 * all registered under one interface.
 */
using BB.Features.Composition.Infra;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.LevelUp.Animators;
using BB.Features.LevelUp.Infrastructure;
using BB.Features.LevelUp.Views;
using BB.Features.Utils;
using Ioc;

namespace BB.Features.LevelUp.Composition
{
    internal class LevelUpModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // One service instance per matching "Authenticated" lifetime scope.
            container.Register<ILevelUpService, LevelUpService>().InstancePerMatchingLifetimeScope("Authenticated");

            // When gradual unlock at level is active, HandleLevelUpCommand is used; otherwise
            // HandleOldLevelUpCommand is.
            container.RegisterBasedOnCondition<IHandleLevelUpCommand, HandleLevelUpCommand, HandleOldLevelUpCommand>(
                    c => c.Resolve<IGradualUnlockAtLevelFacade>().IsActive,
                    false
                );
            container.RegisterContentView<IOldLevelUpPopup, OldLevelUpPopup>();
            container.RegisterController<LevelUpPopupController>();

            // The new popup and its fly and star views are registered as externally owned, unlike
            // the resolver and factories below.
            container.Register<ILevelUpPopup, LevelUpPopup>().ExternallyOwned();
            container.Register<ILevelUpPopupSimpleFlyView, LevelUpPopupSimpleFlyView>().ExternallyOwned();
            container.Register<ILevelUpPopupTrickyFlyView, LevelUpPopupTrickyFlyView>().ExternallyOwned();
            container.Register<ILevelUpPopupStatusPointsFlyView, LevelUpPopupStatusPointsFlyView>().ExternallyOwned();
            container.Register<ILevelUpPopupWidgetStarsView, LevelUpPopupWidgetStarsView>().ExternallyOwned();

            container.Register<ILevelUpPopupPathResolver, LevelUpPopupPathResolver>();
            container.Register<ILevelUpPopupViewFactory, LevelUpPopupViewFactory>();
            container.Register<ILevelUpPopupModelFactory, LevelUpPopupModelFactory>();

            // Four implementations share ILevelUpPopupAnimator, and each one is told apart by its
            // Reward value: coins, credits, power-ups or status points.
            container.Register<ILevelUpPopupAnimator, LevelUpPopupCoinsAnimator>();
            container.Register<ILevelUpPopupAnimator, LevelUpPopupCreditsAnimator>();
            container.Register<ILevelUpPopupAnimator, LevelUpPopupPowerupsAnimator>();
            container.Register<ILevelUpPopupAnimator, LevelUpPopupStatusPointsAnimator>();
        }
    }
}
