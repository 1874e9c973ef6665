/*
 * Registers the pick-pack feature's services, commands, animators and views in the container. The
 * meta module and the dock icon wrapper are keyed, so callers resolve them through the PickPack
 * game type and item type. Most services use the container's default lifetime. Two are scoped: the
 * event dispatcher is shared per "Authenticated" lifetime scope, and the album view cache per
 * "PickPack" scope. Views are marked externally owned, which leaves their disposal outside the
 * container.
 */
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.Composition.Infra;
using BB.Features.Models;
using BB.Features.PickPack.Album;
using BB.Features.PickPack.Animators;
using BB.Features.PickPack.Commands;
using BB.Features.PickPack.Communication.Analytics;
using BB.Features.PickPack.Communication.Converters;
using BB.Features.PickPack.Communication.Api;
using BB.Features.PickPack.Controllers;
using BB.Features.PickPack.Factories;
using BB.Features.PickPack.PurchaseFlow;
using BB.Features.PickPack.PurchaseFlow.Animators;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Cards;
using BB.Features.PickPack.Views.Popups;
using BB.Features.PickPack.Views.Packs;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common.NavigationOptionsParsers;
using BB.Features.SaveUpGame.Infrastructure;
using BB.Utils;
using Ioc;

namespace BB.Features.PickPack.Composition
{
	internal class PickPackModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			// Resolved through the SaveUpGameType.PickPack key rather than as a plain
			// IScopedCompositionModule.
			builder.Register<IScopedCompositionModule, PickPackMetaModule>().Keyed(SaveUpGameType.PickPack);

			// Keyed by ItemType.PickPack for dock lookups and externally owned, like the views
			// further down.
			builder.Register<IDockIconWrapper, PickPackDockIconWrapper>().Keyed(ItemType.PickPack).ExternallyOwned();
			builder.Register<IPickPackDockView, PickPackDockView>().ExternallyOwned();

			builder.Register<ISaveUpNavigationOptionsParser, PickPackSaveUpNavigationOptionsParser>();
			builder.RegisterController<PickPackMinigameController>();

			builder.Register<IPickPackCommunicationService, PickPackCommunicationService>();
			builder.Register<IPickPackApi, PickPackApi>();
			// One dispatcher per scope tagged "Authenticated", so every consumer in that scope
			// shares it; resolving it needs such an enclosing scope.
			builder.Register<IPickPackEventDispatcher, PickPackEventDispatcher>().InstancePerMatchingLifetimeScope("Authenticated");
			
			// Registered as its concrete class, so consumers depend on the class directly.
			builder.Register<PickPackShowingBehaviorFactory>().AsSelf();
			builder.Register<IPickPackConverter, PickPackConverter>();

			builder.Register<IPickPackPathResolver, PickPackPathResolver>();
			builder.Register<IPickPackViewsFactory, PickPackViewsFactory>();
			builder.Register<IPickPackMinigameViewFactory, PickPackMinigameViewFactory>();
			builder.Register<IPickPackPurchasePackFlowProcessor, PickPackPurchasePackFlowProcessor>();

			builder.Register<IPickPackPurchasePackFlowAnimator, PickPackPurchasePackFlowAnimator>();
			builder.Register<IPickPackDuplicateConversionAnimator, PickPackDuplicateConversionAnimator>();

			builder.Register<IPickPackCardViewFactory, PickPackCardViewFactory>();
			builder.Register<IPickPackRewardsViewFactory, PickPackRewardsViewFactory>();
			builder.Register<IPickPackRevealingPackViewFactory, PickPackRevealingPackViewFactory>();
			// The fly animators are registered by concrete class, with no interface.
			builder.Register<StickerCardFlyAnimator>();
			builder.Register<RewardCardFlyAnimator>();
			builder.Register<IAlbumAnimator, AlbumAnimator>();
			builder.Register<ICardViewAnimationComponent, CardViewAnimationComponent>();


            // Setting up the album is tied to the Loading thread environment, unlike the other two
            // commands.
            builder.Register<ISetupAlbumCommand, SetupAlbumCommand>().WithCoreThreadEnvironment(Environment.Threads.Loading);
            builder.Register<ISetupPacksCommand, SetupPacksCommand>();
            builder.Register<IPickPackShowPopupCommand, PickPackShowPopupCommand>();


			// From here down, views are externally owned, so the container leaves their disposal
			// to whoever manages them.
			builder.Register<IRecompletePopupView, RecompletePopupView>().ExternallyOwned();
			builder.Register<IMinigameView, MinigameView>().ExternallyOwned();
			builder.Register<IRewardFlyAnimView, RewardFlyAnimView>().ExternallyOwned();
			builder.Register<IRulesPopupView, RulesPopupView>().ExternallyOwned();
			builder.Register<IStageIndicatorView, StageIndicatorView>().ExternallyOwned();
			builder.Register<IPackView, PackView>().ExternallyOwned();
			builder.Register<IRewardCardView, RewardCardView>().ExternallyOwned();
			builder.Register<IStickerCardView, StickerCardView>().ExternallyOwned();
			builder.Register<IJokerCardView, JokerCardView>().ExternallyOwned();
			// The three stage views are registered by concrete type, so each level is resolved by
			// its own class.
			builder.Register<BottomStageView>().ExternallyOwned();
			builder.Register<MiddleStageView>().ExternallyOwned();
			builder.Register<TopStageView>().ExternallyOwned();
			builder.Register<IStageRewardView, StageRewardView>().ExternallyOwned();
			builder.Register<IRevealingPackView, RevealingPackView>().ExternallyOwned();
			builder.Register<IRarityFlyAnimView, RarityFlyAnimView>().ExternallyOwned();
			builder.Register<IAlbumStickerView, AlbumStickerView>().ExternallyOwned();
			builder.Register<IStickerIconView, StickerIconView>().ExternallyOwned();
			builder.Register<IStageCompletePopupView, StageCompletePopupView>().ExternallyOwned();
			builder.Register<IAlbumCompletePopupView, AlbumCompletePopupView>().ExternallyOwned();
			builder.Register<INarrativePopupView, NarrativePopupView>().ExternallyOwned();
			builder.Register<IBenefitBadgeView, BenefitBadgeView>().ExternallyOwned();

			// One cache per scope tagged "PickPack", so cached album views are shared within that
			// scope and live as long as it does.
			builder.Register<IAlbumViewsCache, AlbumViewsCache>().InstancePerMatchingLifetimeScope("PickPack");
			builder.Register<IPickPackAssetsLoader, PickPackAssetsLoader>();
			builder.Register<IPickPackSoundPlayer, PickPackSoundPlayer>();

			// Analytics is registered by concrete type with the default lifetime.
			builder.Register<PickAPackAnalytics>();
		}
	}
}
