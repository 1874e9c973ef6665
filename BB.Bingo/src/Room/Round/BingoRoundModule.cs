/*
 * Registers the bingo round feature in the container: the module controller and info provider,
 * summary and result services, the state machines, the next-tier end-flow command, the round
 * controllers and the ball service.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.Room.Round.Completion;
using BB.Bingo.Room.Round.EndFlow;
using BB.Bingo.Room.Round.EndFlow.Steps;
using BB.Bingo.Room.Round.RoundStates;
using BB.Bingo.Room.Round.Statistic;
using BB.Bingo.Room.Round.UserStates;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.Room.Round
{
    class BingoRoundModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            //Modules
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BingoRoundModuleController, RoundInfoProvider>>();
            builder.RegisterController<BingoRoundModuleController>();
            // One RoundInfoProvider per "Bingo" lifetime scope serves as itself, as
            // IModuleInfoProvider and as IModuleCollector, so all three resolve to the same
            // instance inside that scope.
            builder.Register<RoundInfoProvider>().AsSelf().As<IModuleInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");

            //Services
            builder.Register<IRoundSummaryContextFactory, RoundSummaryContextFactory>();
            builder.Register<IRoundSummaryRewardsFacade, RoundSummaryRewardsFacade>();
            builder.Register<IRoundSummaryRewardsDispatcher, RoundSummaryRewardsDispatcher>();
            builder.Register<IBingoRoundStateMachine, BingoRoundStateMachine>();
            // The user state machine is shared within a "Bingo" scope, while the round state
            // machine above sets no lifetime.
            builder.Register<IBingoUserStateMachine, BingoUserStateMachine>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IRoundResultDataProcessor, RoundResultDataProcessor>();
            builder.Register<IRoundResultDataConverter, RoundResultDataConverter>();

            // EndFlow steps
            builder.RegisterWithResolveByPriority<IShowNextTierCommand, ShowNextTierPriority>("ShowNextTierPopup");
            builder.RegisterByPriority<IShowNextTierCommand, ShowNextTierCommand, ShowNextTierPriority>("ShowNextTierPopup", ShowNextTierPriority.Default);

            // Controllers
            builder.RegisterController<RoundCompletionController>();
            builder.RegisterController<EndRoundFlowController>();

            // Statistic
            builder.RegisterController<RoundTimerController>();
            builder.RegisterController<BingoRoundStatisticController>();

            // One ball service per "Bingo" scope serves both interfaces, and its
            // Monosyne.IFramePulse argument is resolved by the name "FramePulse".
            builder.Register<BingoBallService>().As<IBingoBallService>().As<IBallsQueueStatusProvider>()
                .WithParameter(new ResolvedParameter(typeof(Monosyne.IFramePulse), "FramePulse"))
                .InstancePerMatchingLifetimeScope("Bingo");
        }
    }
}
