using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.App.Games;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Communication.City;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Tests;
using BB.Features.Utils;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Networking.Models;
using Ioc;
using Monosyne;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.App.Tests
{
    public class SlotsCityTests
    {
        /// <summary>The slots layout's scene (the art is not part of the game's code): the containers its view binds, the experience container with the inner node the view takes.</summary>
        private sealed class SlotLayout : Monosyne.Content.IContentManager
        {
            private readonly Game _game;
            public SlotLayout(Game game) => _game = game;
            public string Tag { get; set; }
            public T Load<T>(string name) => (T) Load(typeof(T), name);

            public object Load(Type type, string name)
            {
                var scene = new ContainerNode(_game);
                var experience = new ControlNode(_game) { Id = "experience_container" };
                experience.AddChild(new ContainerNode(_game));
                scene.AddChild(experience);
                scene.AddChild(new ControlNode(_game) { Id = "background_container" });
                scene.AddChild(new ControlNode(_game) { Id = "chat_container" });
                foreach (var id in new[] { "machine_container", "top_ui_container", "collections_container" })
                    scene.AddChild(new BoundsLayoutElementNode(_game) { Id = id });
                return scene;
            }

            public System.IO.Stream OpenStream(string name) => null;
            public void UnLoad() { }
            public void Dispose() { }
        }

        /// <summary>
        /// A slots city opens as the HUD opens it from the map: SlotsGameController, created in the player's scope of the
        /// game's composition, opens the "Slot" scope with SlotModules and starts the scope's city controller, whose
        /// preloader asks the slot server for the city's room token.
        /// </summary>
        [Fact]
        public Task A_slots_city_opens_through_SlotsGameController_and_the_slot_scopes_city_controller_asks_for_its_token()
        {
            var tokens = new List<GetIxtalorTokenRequest>();
            // The slot server, through the request conveyor the slot machine API sends on: the token never comes.
            var server = Answers.Of<IRequestConveyor>(("MakeRequestSafeAsync", (Func<MethodInfo, object[], object>) ((method, args) =>
            {
                if (((RpcAddress) args[0]).RpcMethod == "slots/machine/getIxtalorToken")
                    tokens.Add((GetIxtalorTokenRequest) ((Func<object>) args[1])());
                var answer = Activator.CreateInstance(typeof(TaskCompletionSource<>).MakeGenericType(method.ReturnType.GetGenericArguments()[0]));
                return answer.GetType().GetProperty("Task").GetValue(answer);
            })));
            return MapAndGamesTests.InPlayerScope(b =>
            {
                b.RegisterInstance(server);
                // As BingoBlitzGame.GameModule registers its input's gestures.
                b.RegisterDelegate<AbstractTouchTranslator>(c => new BB.UI.InputManager(c.Resolve<Monosyne.Game>(), null, c.Resolve<BB.Assets.ScreenManager>()).GesturesTranslator);
            }, async (game, auth, hud, viewContext, canvas, selected) =>
            {
                // The server's static data and the player's collections: the slots city.
                var city = MapAndGamesTests.City(21, "vegas", false);
                city.type = CityModel.SlotsType;
                auth.Resolve<IStaticDataCollector>().Collect(new[] { city }, new Dictionary<string, CityConfigDto>(), new[] { 11 });
                auth.Resolve<BB.Features.Communication.GameSession>().Collections.Add(21, new BB.Features.Models.Collections.Collection(21, Array.Empty<BB.Features.Models.Collections.CollectionItem>()));
                // The slots' scenes: the layout, the others blank (the art is not part of the game's code).
                var scenes = auth.Resolve<ContentSystem.IDymanicContentRegistrar>();
                scenes.RegisterContent("builtin/slots/layout", new Monosyne.Content.HierarchicContentManager(null, new SlotLayout(game)));
                foreach (var path in new[] { "builtin/slots/sounds", "dynamic/slots/city_21/sounds", "dynamic/slots/city_21/preloader" })
                    scenes.RegisterContent(path, new Monosyne.Content.HierarchicContentManager(null, new Monosyne.Content.ContentManager(game, null)));
                var slots = auth.Resolve<BB.Commands.ICreateControllerCommand>().CreateAndAddController<SlotsGameController, SlotsGameControllerParameters>(
                    hud, new SlotsGameControllerParameters(new CityConnectionSettings(21, "lobby")), viewContext: viewContext, canvas: canvas);
                await AgeGateTests.TickUntil(game, () => tokens.Count > 0);

                Assert.Equal(ControllerState.Running, slots.State);
                Assert.Equal(SceneType.Slot, auth.Resolve<ISceneHolder>().Scene);
                var cityController = (SlotCityController) typeof(SlotsGameController).GetField("_cityController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(slots);
                Assert.Equal(ControllerState.Running, cityController.State);
                Assert.Equal(21, Assert.Single(tokens).machineId);
            });
        }

        /// <summary>
        /// The slots arena opens a city with OpenCityCommand; the player leaves while the open waits for the session lock,
        /// so the lock it then gets is given back.
        /// </summary>
        [Fact]
        public async Task A_city_open_cancelled_while_it_waits_for_the_session_lock_gives_the_lock_back()
        {
            var leaving = new CancellationTokenSource();
            var released = false;
            var sessionLock = Answers.Of<IDisposable>(("Dispose", (Func<object[], object>) (_ => released = true)));
            var command = new BB.Features.Facelift.Common.OpenCityCommand(
                Answers.Of<BB.Features.City.ICityAvailabilityProvider>(("GetCityAvailability", new BB.Features.City.CityAvailability { AreAssetsLoaded = true })),
                new AgeGateTests.NoOverlay(),
                Answers.Of<BB.Features.Communication.ISessionUpdateService>(("LockAsync", (Func<object[], object>) (_ =>
                {
                    leaving.Cancel();
                    return Task.FromResult(sessionLock);
                }))),
                Answers.Refusing<BB.Features.City.LoadAssets.ILoadCityAssetsCommand>(),
                Answers.Of<BB.Features.City.ICitiesRepository>(("List", new[] { new CityModel { Id = 21, Type = CityType.Slots } })));

            var result = await command.ExecuteAsync(null, 21, Answers.Of<IViewContext>(), leaving.Token);

            Assert.False(result.IsCompleted);
            Assert.True(released);
        }
    }
}
