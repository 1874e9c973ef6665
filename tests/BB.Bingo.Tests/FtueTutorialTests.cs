using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomModules.FtueTutorial;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen;
using BB.Commands;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class FtueTutorialTests
    {
        /// <summary>
        /// A player who bought cards in the buy-cards tutorial (its first two steps done) sees its last step when the round
        /// timer starts: the step's config from the tutorial controller, and with it the sun on the room's header.
        /// </summary>
        [Fact]
        public void The_buy_cards_tutorials_last_step_puts_its_sun_on_the_room_header_when_the_round_timer_starts()
        {
            var steps = new TutorialSteps(FtueBcsTutorialStepId.ChooseCards, FtueBcsTutorialStepId.ProcessCardsBought);
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new FtueCityTutorialModule().Load(b);
                new BB.Features.Composition.TutorialModule().Load(b);
                // The game's services kept outside the room: the player's tutorial steps, the scenes, the ftue's info and
                // analytics, the top panel's widgets and the popups.
                b.RegisterInstance<ITutorialStepsRepository>(steps);
                b.RegisterInstance<ITutorialFacade>(steps);
                b.Register<UiControl>().ExternallyOwned();
                b.RegisterDelegate<IUiFactory>(c => new PreGameRackTests.PlaceholderScenes(c.Resolve<IContainer>(), c.Resolve<Game>()));
                b.RegisterInstance(new NavigationStack());
                b.RegisterInstance<ISceneHolder>(new SceneHolder { Scene = SceneType.Game });
                b.RegisterInstance(Defaults<BB.Features.Ftue.Infrastructure.IFtueInfoCollector>.Create());
                b.RegisterInstance(Defaults<BB.Features.Ftue.Infrastructure.IFtueInfoFacade>.Create());
                b.RegisterInstance(Defaults<BB.Features.Ftue.Analytics.IFtueAnalytics>.Create());
                b.RegisterInstance(Defaults<BB.Features.TopPanel.Widgets.Common.IWidgetViewsHolder>.Create());
                b.RegisterInstance(Defaults<IShowTutorialPopupCommand>.Create());
            }))
            {
                room.Bootstrap("ftue_tutorial");
                // The room's header with its sun placeholder (in a node of the test's layout, which has no header node).
                var sun = new ContainerNode(room.Game);
                var layout = room.Scope.ResolveKeyed<IBingoRoomLayoutView>("BingoRoomLayout");
                layout.RegisterView<IHeaderView, NullHeaderView>("card_layout");
                layout.SetView(Defaults<IHeaderView>.With(("Content", new ContainerNode(room.Game)), ("SunPlaceholder", sun)));

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<FtueBuyCardsScreenController>(
                    root, null, Defaults<IViewContext>.With(("View", room.Canvas)), room.Canvas);

                // The round timer starts: the last step runs with its config and puts the sun on the header.
                room.Scope.Resolve<BingoEventAggregator>().Room.BingoRoundStatistic.RoundTimer.Started.Raise(30);
                Assert.NotEmpty(sun.Children);
            }
        }

        /// <summary>The player's tutorial steps as the game keeps them, some done before.</summary>
        private sealed class TutorialSteps : ITutorialStepsRepository, ITutorialFacade
        {
            private readonly List<TutorialStepId> _done;

            public TutorialSteps(params TutorialStepId[] done) => _done = done.ToList();

            public void CompleteStep(TutorialStepId id, bool isCompletedNow = true) { if (!_done.Contains(id)) _done.Add(id); }
            public void CompleteSteps(IEnumerable<TutorialStepId> ids, bool isCompletedNow = true) => ids.ToList().ForEach(id => CompleteStep(id));
            public bool IsStepCompleted(TutorialStepId id) => _done.Contains(id);
            public bool IsStepCompletedNow(TutorialStepId id) => _done.Contains(id);
            public bool AreStepsCompleted(params TutorialStepId[] stepIds) => stepIds.All(IsStepCompleted);
            public bool IsAnyStepCompleted(params TutorialStepId[] stepIds) => stepIds.Any(IsStepCompleted);
            public void CompleteStep(TutorialStepId stepId) => CompleteStep(stepId, true);
            public Task<IOperationResult> CompleteStepAsync(TutorialStepId stepId, CancellationToken token) { CompleteStep(stepId); return Task.FromResult<IOperationResult>(OperationResult.Completed); }
            public bool IsStepCompletedDuringCurrentSession(TutorialStepId stepId) => _done.Contains(stepId);
        }
    }
}
