using System;
using System.Threading.Tasks;
using BB.App.Composition;
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.App.Tutorial.Common;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Models;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Tests;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Views;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Threading;
using Xunit;

namespace BB.App.Tests
{
    public class MapTutorialTests
    {
        /// <summary>The bingo map's tutorial overlay with the tooltip's placeholder.</summary>
        private class Overlay : ContentView, IBingoMapOverlayView
        {
            public Overlay(Game game) : base(new ContainerNode(game), null)
            {
                Content.AddChild(new ContainerNode(game) { Id = "placeholder_5" });
            }
        }

        [Fact]
        public async Task The_bingo_maps_daily_bonus_tutorial_points_at_the_button_and_ends_when_the_map_reports_the_bonus_closed()
        {
            var game = new AgeGateTests.TestGame();
            var navigationStack = new NavigationStack();
            var sceneHolder = new SceneHolder { Scene = SceneType.BingoMap };
            // The featured system's config as the server sends it: the lobby step not yet shown.
            var tutorialConfig = new GameConfigEntity<DailyBonusTutorialConfig>("daily_bonus_tutorial",
                new CurrentThreadEnvironment(), new JsonGameConfigConverter());
            tutorialConfig.SetConfigData(new FeatureModel(), "{\"lobby_step\": true}");
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(navigationStack);
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Build();

                using (var scope = container.OpenScope(Scopes.Authenticated, b =>
                {
                    new TutorialModule().Load(b);
                    // As MapTutorialModule registers it.
                    b.Register<IMapTutorialWorkflowManager, MapTutorialWorkflowManager>().InstancePerMatchingLifetimeScope(Scopes.Authenticated);
                    b.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                    b.RegisterDelegate<IBingoMapOverlayView>(c => new Overlay(game)).ExternallyOwned();
                    b.RegisterDelegate(c => Tooltip(game)).ExternallyOwned();
                    b.RegisterInstance<ISceneHolder>(sceneHolder);
                    b.RegisterInstance(TournamentsTests.Answers.Of<ITutorialApi>());
                    b.RegisterInstance(TournamentsTests.Answers.Of<ITutorialCommunicationService>());
                    b.RegisterInstance(TournamentsTests.Answers.Of<IShowTutorialPopupCommand>());
                    b.RegisterInstance(TournamentsTests.Answers.Of<IDailyBonusFacade>(("DailyBonus", new DailyBonusModel { NextDate = DateTime.MinValue })));
                    b.RegisterInstance(TournamentsTests.Answers.Of<IFeaturedSystemGameConfigs>(("DailyBonusTutorialConfig", tutorialConfig)));
                }))
                using (var map = scope.OpenScope("BingoMap", new BingoMapTutorialModule().Load))
                {
                    // The player has been through the map's welcome and daily bonus steps before.
                    map.Resolve<ITutorialStepsRepository>().CompleteSteps(new[] { TutorialStepId.WelcomeBonusShown, TutorialStepId.DailyBonus });
                    game.Initialize();
                    var hud = new ContainerNode(game);
                    game.AddComponent(hud);
                    var dailyBonus = new ButtonNode(game) { Id = "daily" };
                    hud.AddChild(dailyBonus);
                    var sharedScene = new ContainerNode(game);
                    hud.AddChild(sharedScene);
                    var canvas = new ContainerNode(game);
                    sharedScene.AddChild(canvas);
                    var viewContext = new ViewContext(canvas, navigationStack, new ThreadGuard(new CurrentThreadEnvironment()),
                        TournamentsTests.Answers.Of<global::EventStream.IEventStream>(), map.Resolve<IShowingBehaviorManager>());

                    var tutorial = map.Resolve<IControllerFactory>().CreateEx<MapDailyBonusTutorialControllerBase>(map)
                        .WithCanvas(canvas).WithContext(viewContext).Build();
                    tutorial.Start();

                    // The tutorial's tooltip shows at the daily bonus button; the player presses the button.
                    await AgeGateTests.TickUntil(game, () => canvas.FindById<ContainerNode>("tooltip_root") != null);
                    dailyBonus.DoClick();
                    await AgeGateTests.TickUntil(game, () => canvas.FindById<ContainerNode>("tooltip_root") == null);
                    Assert.False(tutorial.Result.IsCompleted);

                    // The bonus popup closes and the map reports it to the map tutorials' workflow.
                    map.Resolve<IMapTutorialWorkflowManager>().ReportDailyBonusClosed();
                    Assert.Equal(TutorialResult.Completed, await tutorial.Result);
                    Assert.True(tutorialConfig.Config.IsTutorialLobbyStepShown);
                }
            }
        }

        private static TutorialTooltip Tooltip(Game game)
        {
            var root = new ContainerNode(game) { Id = "tooltip_root" };
            root.AddChild(new ControlNode(game) { Id = "tooltip" });
            return new TutorialTooltip(root, null);
        }
    }
}
