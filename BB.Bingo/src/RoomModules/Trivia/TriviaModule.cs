/*
 * Registers the trivia room module's services with the IoC container in two stages. Load registers
 * the bootstrapper, the module info provider, the data converter and a basic promo provider. The
 * bootstrapper receives LoadAtBootstrap wrapped in a ModuleSource, so the remaining registrations
 * are not made by Load itself: controller, path resolver, mini-game, content views, and
 * round-summary factories and states. Several services share the "Bingo" lifetime scope so one
 * instance serves all of their interfaces.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Bingo.RoomModules.Trivia.Common.Communication;
using BB.Bingo.RoomModules.Trivia.MiniGame;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using BB.Bingo.RoomModules.Trivia.RoundSummary;
using BB.Bingo.RoomModules.Trivia.RoundSummary.Views;
using BB.Features.CityEvents.Models;
using BB.Features.Composition.Infra;
using BB.Features.Resources;
using Ioc;
using ContainerExtensions = BB.Features.Composition.Infra.ContainerExtensions;

namespace BB.Bingo.RoomModules.Trivia
{
  internal class TriviaModule : ICompositionModule
  {
    public void Load(ContainerBuilder builder)
    {
      // ModuleSource around LoadAtBootstrap is supplied as the bootstrapper's ICompositionModule
      // parameter, which is how the deferred registrations reach it.
      builder.Register<IModuleBootstrapper, ModuleBootstrapper<ITriviaModuleInfoProvider>>()
        .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

      // One registration exposed as two services, shared within the matching "Bingo" scope.
      builder.Register<ITriviaModuleInfoProvider, TriviaModuleInfoProvider>()
        .As<IModuleCollector>()
        .InstancePerMatchingLifetimeScope("Bingo");

      builder.Register<ITriviaDataConverter, TriviaDataConverter>();

      // Links the Trivia room event type to the TriviaIncrement promo type.
      builder.RegisterBasicPromoProvider(RoomEventTypes.Trivia, PromoType.TriviaIncrement);
    }

    private static void LoadAtBootstrap(ContainerBuilder builder)
    {
      builder.Register<IModuleControllerFactory, ModuleControllerFactory<TriviaModuleController, ITriviaModuleInfoProvider>>();

      ContainerExtensions.RegisterController<TriviaModuleController>(builder);

      // A single TriviaPathsResolver serves five resolver interfaces within a "Bingo" scope;
      // TriviaModViewFactory and TriviaModuleController both depend on it through
      // ITriviaPathsResolver.
      builder.Register<TriviaPathsResolver>()
        .As<IModIdlePathResolver>()
        .As<IModPickPathResolver>()
        .As<IModSummaryPathResolver>()
        .As<IModSoundPathResolver>()
        .As<ITriviaPathsResolver>()
        .InstancePerMatchingLifetimeScope("Bingo");

      builder.Register<ITriviaUriResolver, TriviaUriResolver>();

      // Marked externally owned, so the container does not dispose the mini-game; whoever resolves
      // it handles that.
      builder.Register<TriviaMiniGame>().ExternallyOwned();

      builder.Register<IRoundMiniGameFactory, TriviaMiniGameFactory>();

      // Content views go through the RegisterContentView helper rather than plain Register.
      ContainerExtensions.RegisterContentView<ITriviaMiniGameView, TriviaMiniGameView>(builder);
      ContainerExtensions.RegisterContentView<ITriviaMiniGameAnswerButton, TriviaMiniGameAnswerButton>(builder);
      ContainerExtensions.RegisterContentView<IQuestionsIndicatorsView, QuestionsIndicatorsRackView>(builder);
      ContainerExtensions.RegisterContentView<IQuestionIndicatorView, QuestionIndicatorView>(builder);
      ContainerExtensions.RegisterContentView<ITriviaBigRewardView, TriviaBigRewardView>(builder);

      builder.Register<IProcessTriviaAnswerApi, ProcessTriviaAnswerApi>();

      builder.Register<ITriviaFlyRewardViewFactory, TriviaFlyRewardViewFactory>();

      builder.Register<ITriviaAnimator, TriviaAnimator>();

      builder.Register<ITriviaQuestionsViewsLoader, TriviaQuestionsViewsLoader>();

      builder.Register<ITriviaAnswersButtonsViewsFactory, TriviaAnswerButtonsViewsFactory>();

      ContainerExtensions.RegisterContentView<ITriviaMiniGamePopUp, TriviaMiniGamePopUp>(builder);
      ContainerExtensions.RegisterContentView<IFlyCreditsRewardView, TriviaFlyCreditView>(builder);

      // These three views are the ones TriviaModViewFactory loads for the mod summary and its two
      // reward subviews.
      ContainerExtensions.RegisterContentView<ITriviaModSummaryAnimView, TriviaModSummaryAnimView>(builder);
      ContainerExtensions.RegisterContentView<ITriviaModBigRewardSummaryView, TriviaModBigRewardSummaryView>(builder);
      ContainerExtensions.RegisterContentView<ITriviaModMilestoneRewardSummaryView, TriviaModMilestoneRewardSummaryView>(builder);

      ContainerExtensions.RegisterContentView<ITriviaDefaultMilestoneView, TriviaDefaultMilestoneView>(builder);
      ContainerExtensions.RegisterContentView<ITriviaRewardContainerSummaryView, TriviaRewardContainerSummaryView>(builder);

      // Trivia's own rewards states set factory is registered as the round-summary states set
      // factory.
      builder.Register<IRoundSummaryStatesSetFactory, TriviaRewardsStatesSetFactory>();
      builder.Register<ITriviaModViewFactory, TriviaModViewFactory>();

      builder.Register<ITriviaPickAnswersManagerFactory, TriviaPickAnswersManagerFactory>();

      builder.Register<ITriviaRemoteResoucesBundlesContainer, TriviaRemoteResoucesBundlesHelper>();
      builder.Register<ITriviaViewsFactory, TriviaViewsFactory>();

      // Both states are registered as concrete types so they can be resolved by type.
      builder.Register<TriviaState>();
      builder.Register<TriviaRewardContainerState>();
    }
  }
}
