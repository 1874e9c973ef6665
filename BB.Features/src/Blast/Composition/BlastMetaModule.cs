/*
 * Registers what the Blast minigame needs inside its own container scope: API, communication and
 * conversion services, view and resource factories, the main, win and tutorial controllers, popup
 * and component views, analytics and the progress-pass pieces. BlastModule keys this module by the
 * Blast save-up game type. The main controller and the progress-pass service are wired to one
 * in-memory aggregate cache keyed by the scope name. The shared progress-pass module is loaded
 * into the same builder last.
 */
using BB.Features.Blast.Common;
using BB.Features.Blast.Common.Animations;
using BB.Features.Blast.Common.Communication.Analytics;
using BB.Features.Blast.Common.Communication.Api;
using BB.Features.Blast.Common.Communication.Services;
using BB.Features.Blast.Common.Convertors;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame;
using BB.Features.Blast.Common.Minigame.Components;
using BB.Features.Blast.Common.Minigame.Popups.Views;
using BB.Features.Blast.Common.Minigame.Popups.Views.Common;
using BB.Features.Blast.Common.Minigame.ProgressPass;
using BB.Features.Blast.Common.Minigame.Sounds;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.Blast.Common.Minigame.Views.Components;
using BB.Features.Blast.Common.Minigame.Win;
using BB.Features.Blast.Common.Minigame.Win.Views;
using BB.Features.Blast.Common.Tutorial;
using BB.Features.Blast.Common.Tutorial.Common;
using BB.Features.Blast.Common.Tutorial.Views;
using BB.Features.Composition.Infra;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common.Hud;
using BB.Features.SaveUpGame.Infrastructure;
using BB.Features.Shared.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Repository;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Repositories;
using Ioc;

namespace BB.Features.Blast.Composition
{
    public class BlastMetaModule : IScopedCompositionModule
    {
        /// <summary>
        /// Also serves as the key of the aggregate cache registration below, tying that cache to
        /// the consumers resolved with this name.
        /// </summary>
        public string ScopeName => "BlastGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISaveUpControllerFactory, BlastSaveUpControllerFactory>();
            builder.Register<IBlastApi, BlastApi>();
            builder.Register<IBlastCommunicationService, BlastCommunicationService>();
            builder.Register<IBlastConverter, BlastConverter>();
            
            builder.Register<IBlastResourcesLoader, BlastResourcesLoader>();
            builder.Register<IBlastViewFactory, BlastViewFactory>();
            
            builder.Register<IBlastMinigameAnimator, BlastMinigameAnimator>();

            // The controller receives the IAggregateCache registered under ScopeName, so it works
            // on the same cache as the progress-pass service.
            builder.RegisterController<BlastMinigameController>().WithResolveNamedParameter(typeof(IAggregateCache), ScopeName);

            // Views in this module are registered as externally owned, unlike the services,
            // commands and controllers.
            builder.Register<IBlastMinigamePopupView, BlastMinigamePopupView>().ExternallyOwned();

            builder.Register<ISaveUpHudPresenter, SaveUpHudPresenter>();
			builder.Register<ISaveUpHudComponent, BlastHudComponent>().ExternallyOwned();

            builder.Register<ICellComponent, CellComponent>();
            builder.Register<IBlastSoundPlayer, BlastSoundPlayer>();
            
            builder.RegisterController<BlastMinigameBlastRoundWinController>();
            builder.RegisterController<BlastMinigameBlastLevelWinController>();
            builder.Register<IProcessBlastWinCommand, ProcessBlastWinCommand>();
            
            builder.Register<IBlastContinuePlayPopupView, BlastContinuePlayPopupView>().ExternallyOwned();
            builder.Register<IBlastRewardWinPopupView, BlastRewardWinPopupView>().ExternallyOwned();
            builder.Register<IBlastRulesPagePopupView, BlastRulesPagePopupView>().ExternallyOwned();
            builder.Register<IBlastLevelBlastWinPopupView, BlastLevelBlastWinPopupView>().ExternallyOwned();
            builder.Register<IBlastRoundBlastWinPopupView, BlastRoundBlastWinPopupView>().ExternallyOwned();
            
            builder.RegisterController<BlastTutorialIntroController>();
            builder.Register<IBlastTutorialStepsFactory, BlastTutorialStepsFactory>();
            builder.Register<IBlastTutorialView, BlastTutorialView>().ExternallyOwned();
            
            builder.Register<IBlastRewardFlyContainerView, BlastRewardFlyContainerView>().ExternallyOwned();
            builder.Register<IBlastRewardView, BlastRewardView>().ExternallyOwned();
            
            // Registered by its concrete type, so consumers depend on BlastAnalytics directly
            // rather than on an interface.
            builder.Register<BlastAnalytics>();
            
            builder.Register<IBlastProgressPassMilestoneView, BlastProgressPassMilestoneView>().ExternallyOwned();
            builder.Register<IProgressPassPopupView, BlastProgressPassPopupView>().ExternallyOwned();
            // BlastViewFactory is registered under its own interface and separately under both
            // progress-pass factory interfaces, so the shared progress-pass code builds its popup
            // and milestone views through the Blast factory.
            builder.Register<IProgressPassPopupViewFactory, BlastViewFactory>();
            builder.Register<IProgressPassMilestoneViewFactory, BlastViewFactory>();
            // The progress-pass theme is derived from the current Blast theme id through
            // BlastThemeProvider.
            builder.Register<IThemeProvider, BlastThemeProvider>();
            builder.Register<IProgressPassRepository, ProgressPassRepository>();
            builder.Register<IProgressPassService, ProgressPassService>().WithResolveNamedParameter(typeof(IAggregateCache), ScopeName);
            // A single instance under the ScopeName key backs both the controller and the
            // progress-pass service.
            builder.Register<IAggregateCache, InMemoryAggregateCache>()
                .Keyed(ScopeName)
                .SingleInstance();
            // Adds the shared progress-pass registrations to this same builder after the
            // Blast-specific ones.
            new ProgressPassModule().Load(builder);
        }
    }
}
