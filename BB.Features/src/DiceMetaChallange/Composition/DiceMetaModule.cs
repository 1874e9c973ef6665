/*
 * Wires the dice meta challenge feature into the dependency container: API and communication
 * services, two controllers, asset loading and path resolution, animators, tile logic, and the
 * minigame's views and popups. Load only records registrations, and nothing is built until
 * something is resolved. Four services are bound to the "MetaChallenge" lifetime scope, so every
 * consumer inside one such scope shares the same instance. The minigame, its views and its popups
 * are marked externally owned, so the container leaves their disposal to whoever obtains them.
 */
using Ioc;
using BB.Features.Composition.Infra;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Communication;
using BB.Features.DiceMetaChallange.Minigame;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.TierRewards;
using BB.Features.DiceMetaChallange.Minigame.Tiles;
using BB.Features.DiceMetaChallange.Minigame.Tutorial;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar;
using BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar.Components;

// ReSharper disable once CheckNamespace
namespace BB.Features.DiceMetaChallange.Composition
{
    internal class DiceMetaModule : ICompositionModule
    {
        public void Load(global::Ioc.ContainerBuilder builder)
        {
            builder.Register<IDiceMetaApi, DiceMetaApi>();
            builder.Register<IDiceMetaCommunicationService, DiceMetaCommunicationService>();
            // Controllers go through RegisterController by concrete type, unlike the services,
            // which are bound to an interface.
            builder.RegisterController<DiceMetaMiniGameController>();
            builder.Register<IDiceMetaAssetLoader, DiceMetaAssetLoader>();
            // The path resolver is also exposed as IDiceMetaBundlesIdsProvider, so code asking for
            // either interface gets this implementation.
            builder.Register<IDiceMetaPathResolver, DiceMetaPathResolver>()
                .As<IDiceMetaBundlesIdsProvider>();
            builder.RegisterController<DiceMetaController>();
            builder.Register<IDiceMetaViewsFactory, DiceMetaViewsFactory>();
            // Gives one instance per "MetaChallenge" scope. Game speed, TilesContext, the info
            // provider and the sound player below all follow this rule, so any state they hold is
            // shared across a challenge session rather than per consumer.
            builder.Register<IDiceMetaGameSpeedService, DiceMetaGameSpeedService>()
                .InstancePerMatchingLifetimeScope("MetaChallenge");
            builder.Register<IPinMovingStrategyFactory, PinMovingStrategyFactory>();
            builder.Register<ITileFactory, TileFactory>();
            builder.Register<IDicesAnimator, DicesAnimator>();
            builder.Register<IMoveTileBase, MoveTileBase>();
            builder.Register<IRewardsAnimator, RewardsAnimator>();
            builder.Register<IRewardMoveToNodeAnimator, RewardMoveToNodeAnimator>();
            builder.Register<IProgressBarAnimator, ProgressBarAnimator>();
            builder.Register<ITilesAnimator, TilesAnimator>();
            builder.Register<ITilesContext, TilesContext>()
                .InstancePerMatchingLifetimeScope("MetaChallenge");
            // From here down to the out-of-dice tooltip, every registration is externally owned:
            // ending a scope does not dispose these objects, so their creator must release them.
            builder.Register<IDiceMetaMiniGame, DiceMetaMiniGame>()
                .ExternallyOwned();
            builder.Register<IDiceMetaMiniGameView, DiceMetaMiniGameView>()
                .ExternallyOwned();
            builder.Register<IPinView, PinView>()
                .ExternallyOwned();
            builder.Register<IThrowingDiceView, ThrowingDiceView>()
                .ExternallyOwned();
            builder.Register<IDiceIndicatorView, DiceIndicatorView>()
                .ExternallyOwned();
            builder.Register<IThrowingExtraDiceView, ThrowingExtraDiceView>()
                .ExternallyOwned();
            builder.Register<IRewardArrowIconView, RewardArrowIconView>()
                .ExternallyOwned();
            builder.Register<IRewardArrowText, RewardArrowText>()
                .ExternallyOwned();
            builder.Register<IAnimReward, AnimReward>()
                .ExternallyOwned();
            builder.Register<ITileAnimView, TileAnimView>()
                .ExternallyOwned();
            builder.Register<IJackpotDiceSignView, JackpotDiceSignView>()
                .ExternallyOwned();
            builder.Register<IDiceJackpotWinAnimView, DiceJackpotWinAnimView>()
                .ExternallyOwned();
            builder.Register<ISpecialBoxAnimView, SpecialBoxAnimView>()
                .ExternallyOwned();
            builder.Register<IModAnimView, ModAnimView>()
                .ExternallyOwned();
            builder.Register<ITutorialPopup, TutorialPopup>()
                .ExternallyOwned();
            builder.Register<ITierRewardsPopup, TierRewardsPopup>()
                .ExternallyOwned();
            builder.Register<IOutOfDiceTooltip, OutOfDiceTooltip>()
                .ExternallyOwned();
            // DiceMetaCommunicationService reads MetaChallengeId from this scoped instance, so the
            // id set within a scope is the one sent on every request made from that scope.
            builder.Register<IDiceMetaInfoProvider, DiceMetaInfoProvider>()
                .InstancePerMatchingLifetimeScope("MetaChallenge");
            builder.Register<IDiceMetaSoundPlayer, DiceMetaSoundPlayer>()
                .InstancePerMatchingLifetimeScope("MetaChallenge");
            // These two tier-bar components use the default lifetime and are not externally owned.
            builder.Register<ITierCompletePopupComponent, TierCompletePopupComponent>();
            builder.Register<ITiersBarComponent, TiersBarComponent>();
        }
    }
}
