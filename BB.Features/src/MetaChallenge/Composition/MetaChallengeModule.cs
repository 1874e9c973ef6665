/*
 * Registers the meta challenge feature's services in the IoC container when this composition
 * module loads. Most entries pair an interface with its implementation. The controller goes in
 * through RegisterController, and a single update processor is bound to three interfaces.
 */
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.MetaChallenge.Common.Communication;
using BB.Features.MetaChallenge.Common.Views;
using Ioc;

namespace BB.Features.MetaChallenge.Composition
{
	// ReSharper disable once UnusedType.Global
	internal class MetaChallengeModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			// ExternallyOwned leaves disposal of these two popups to the code that resolves them,
			// not to the container.
			builder.Register<IMetaChallengePopup, MetaChallengePopup>().ExternallyOwned();
			builder.Register<IMetaChallengeRulesPopup, MetaChallengeRulesPopup>().ExternallyOwned();

			builder.Register<IMetaChallengeCompletePopup, MetaChallengeCompletePopup>();
			builder.Register<IMetaChallengeCatComponent, MetaChallengeCatComponent>();
			builder.Register<IMetaChallengeWinPanelComponent, MetaChallengeWinPanelComponent>();

			builder.Register<IMetaChallengeStageComponent, MetaChallengeStageComponent>();

			builder.RegisterController<MetaChallengeController>();
			builder.Register<IMetaChallengeApi, MetaChallengeApi>();
			builder.Register<IMetaChallengeAnalytics, MetaChallengeAnalytics>();

			builder.Register<IOpenMetaChallengeCommand, OpenMetaChallengeCommand>();

			builder.Register<IMapPanelFeatureLauncher, MetaChallengeMapPanelFeatureLauncher>();

			// One MetaChallengeUpdateProcessor instance backs the dispatcher, producer and data
			// updater interfaces, so all three share its state; one instance is kept per lifetime
			// scope tagged "Authenticated".
			builder.Register<MetaChallengeUpdateProcessor>()
				.As<IMetaChallengeEventDispatcher>()
				.As<IMetaChallengeEventProducer>()
				.As<IMetaChallengeDataUpdater>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			builder.Register<IMetaChallengeResourcesPathResolver, MetaChallengeResourcesPathResolver>();
			builder.Register<IMetaChallengeRewardViewFactory, MetaChallengeRewardViewFactory>();
			// This factory's constructor takes the IMetaChallengeRewardViewFactory registered just
			// above.
			builder.Register<IDiceMetaChallengeRewardViewFactory, DiceMetaChallengeRewardViewFactory>();
			builder.Register<IMetaChallengeControllerFactory, MetaChallengeControllerFactory>();
			builder.Register<IMetaChallengeSettings, MetaChallengeSettings>();
		}
	}
}
