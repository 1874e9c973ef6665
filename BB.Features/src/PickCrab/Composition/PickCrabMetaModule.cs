/*
 * Registers everything a pick crab game scope needs. That covers the save-up controller and its
 * factory; the lobby and game controllers with their APIs, communication services, path resolvers,
 * view factories and popups; the sound and animation services; and the progress pass pieces. One
 * in-memory aggregate cache is registered under the scope name. The lobby controller, game
 * controller and progress pass service each receive it through a named parameter, so they share
 * that cache. The generic progress pass module is loaded into the same builder last.
 */
using BB.Features.Composition.Infra;
using BB.Features.PickCrab.Common;
using BB.Features.PickCrab.Common.Communication;
using BB.Features.PickCrab.Game;
using BB.Features.PickCrab.Game.Animations;
using BB.Features.PickCrab.Game.Communication;
using BB.Features.PickCrab.Game.Resources;
using BB.Features.PickCrab.Game.Resources.Popups;
using BB.Features.PickCrab.Game.Resources.Sounds;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Features.PickCrab.Lobby;
using BB.Features.PickCrab.Lobby.Communication;
using BB.Features.PickCrab.Lobby.Resources;
using BB.Features.PickCrab.Lobby.Resources.Popups;
using BB.Features.PickCrab.Lobby.Resources.Views;
using BB.Features.PickCrab.Lobby.RewardsMap.Views;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;
using BB.Features.Shared.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Repository;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Repositories;
using Ioc;

namespace BB.Features.PickCrab.Composition
{
    internal class PickCrabMetaModule : IScopedCompositionModule
    {
        /// <summary>
        /// The scope name also keys the aggregate cache and the named parameters below, so they
        /// stay in step as long as this property is their only source.
        /// </summary>
        public string ScopeName => "PickCrabGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            // Registers the pick crab factory as the save-up controller factory for this scope.
            builder.Register<ISaveUpControllerFactory, PickCrabSaveUpControllerFactory>();
            builder.RegisterController<PickCrabSaveUpController>();

            // The IAggregateCache constructor parameter is resolved by the scope-name key rather
            // than by a default registration, which ties this controller to the keyed cache
            // registered further down.
            builder.RegisterController<PickCrabLobbyController>()
                   .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IAggregateCache), ScopeName);
            builder.Register<IPickCrabLobbyApi, PickCrabLobbyApi>();
            builder.Register<IPickCrabLobbyCommunicationService, PickCrabLobbyCommunicationService>();
            builder.Register<IPickCrabLobbyPathResolver, PickCrabLobbyPathResolver>();
            builder.Register<IPickCrabLobbyViewFactory, PickCrabLobbyViewFactory>();

            builder.Register<IPickCrabConverter, PickCrabConverter>();

            // Popup and view types in this module are registered as externally owned, unlike the
            // controllers, services and factories.
            builder.Register<IPickCrabLobbyPopupView, PickCrabLobbyPopupView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabLevelCompletePopupView, PickCrabLevelCompletePopupView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabRulesPopupView, PickCrabRulesPopupView>()
                   .ExternallyOwned();

            // Gets the same named cache as the lobby controller, so both controllers work on one
            // cache instance.
            builder.RegisterController<PickCrabGameController>()
                   .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IAggregateCache), ScopeName);
            builder.Register<IPickCrabGameApi, PickCrabGameApi>();
            builder.Register<IPickCrabGameCommunicationService, PickCrabGameCommunicationService>();
            builder.Register<IPickCrabGamePathResolver, PickCrabGamePathResolver>();
            builder.Register<IPickCrabGameViewFactory, PickCrabGameViewFactory>();
            builder.Register<IPickCrabGameAnimator, PickCrabGameAnimator>();
            builder.Register<IPickCrabGameAnimationViewFactory, PickCrabGameAnimationViewFactory>();

            builder.Register<IPickCrabGamePopupView, PickCrabGamePopupView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabGameCrabView, PickCrabGameCrabView>()
                   .ExternallyOwned();           
            builder.Register<IPickCrabGameWaveView, PickCrabGameWaveView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabSoundsView, PickCrabSoundsView>()
                   .ExternallyOwned();            
            builder.Register<IPickCrabGameJackpotPopupView, PickCrabGameJackpotPopupView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabBalloonsActivatedPopupView, PickCrabBalloonsActivatedPopupView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabRoundCompletePopupView, PickCrabRoundCompletePopupView>()
                   .ExternallyOwned();            
            builder.Register<IPickCrabFlyMultipleRewardsView, PickCrabFlyMultipleRewardsView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabFlyProgressSymbolView, PickCrabFlyProgressSymbolView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabSoundPlayer, PickCrabSoundPlayer>();
            
            // Progress pass
            builder.Register<IProgressPassPopupView, PickCrabProgressPassPopupView>()
                   .ExternallyOwned();
            builder.Register<IPickCrabProgressPassMilestoneView, PickCrabProgressPassMilestoneView>()
                   .ExternallyOwned();

            // The lobby view factory also serves as both progress pass view factories, so the
            // shared progress pass component gets pick crab popups and milestones.
            builder.Register<IProgressPassPopupViewFactory, PickCrabLobbyViewFactory>();
            builder.Register<IProgressPassMilestoneViewFactory, PickCrabLobbyViewFactory>();

            // Gives the progress pass services the current pick crab theme.
            builder.Register<IThemeProvider, PickCrabThemeProvider>();
            // Receives the same keyed cache as the two controllers.
            builder.Register<IProgressPassService, ProgressPassService>()
                   .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IAggregateCache), ScopeName);

            // Keyed by the scope name and registered as a single instance, so every
            // named-parameter consumer above resolves this one cache.
            builder.Register<IAggregateCache, InMemoryAggregateCache>()
                   .Keyed(ScopeName)
                   .SingleInstance();

            builder.Register<IProgressPassRepository, ProgressPassRepository>();

            // Adds the shared progress pass registrations to the same builder, after the pick crab
            // ones.
            var module = new ProgressPassModule();
            module.Load(builder);
        }
    }
}
