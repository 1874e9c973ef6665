/*
 * Two tests load the bff, pre-game rack and card discount modules into a BingoScope and give the
 * card discount info provider a city module entry with a 25 % discount on one mode. Each then
 * loads a bff ModuleBehaviorController and the card discount ModuleLifecycleController, in that
 * order, under a started root. The first test checks which bundles discount provider the room
 * resolves and that mode 0's discount is available. The second raises the round summary's start,
 * activates a boost through its own boosts manager, and counts how often a network strategy
 * builder is requested. Apart from the boosts manager and the counting factory, both tests use the
 * same registrations.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.CardDiscount.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class CardDiscountTests
    {
        /// <summary>
        /// A card discount the city's modules carry puts its bundles discount provider on top of the room's
        /// "BundlesDiscountProvider" set (over the bff module's Default one); its per-mode discounts, which the
        /// module's select-bundle rack shows on the mode selector, come from its info provider.
        /// </summary>
        [Fact]
        public async Task A_card_discount_from_the_city_modules_prices_the_bundles_with_its_discount_provider()
        {
            // The server is created inline because this test sends and delivers no messages.
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The bff, pre-game rack and card discount modules in BingoModules' order.
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomBasis.PreGameRack.PreGameRackModule().Load(b);
                new BB.Bingo.RoomModules.CardDiscount.CardDiscountModule().Load(b);
                // A delegate builds the session for city 1 from the container's city facade
                // factory and GameSession.
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<System.Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>()));
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
                // The game's boosts and network calls: no boost is activated and no request is made here.
                b.RegisterInstance(Defaults<BB.Features.Boosts.IBoostsManager>.Create());
                // Each call returns a new default builder.
                b.RegisterInstance<System.Func<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>>(() => Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create());
                b.RegisterInstance(Defaults<global::ApiCommunication.API.Infra.Conveyor.IRequestConveyor>.Create());
                // The server session's fields are fixed values.
                b.RegisterInstance(new BB.Features.Communication.ServerSession("s", 1, "t", new BB.Features.OneReward.OneRewardInfo(), System.DateTime.UtcNow, "", false, "", "", 7));
            }))
            {
                // The city's modules: a 25 % card discount on the first mode.
                var discount = room.Scope.Resolve<ICardDiscountInfoProvider>();
                ((IModuleCollector)discount).Collect(new CityModuleDto { card_discount = new CardDiscountDto
                {
                    boostData = new BoostDataDto { percent = "25%" },
                    modes = new[] { new ModeSettingsDto { modeBoostActive = true, bffWidgetStatus = "activated", modeWidgetPercent = "25%" } }
                } });

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var create = room.Scope.Resolve<ICreateControllerCommand>();
                // The bff behavior controller is loaded and awaited before the card discount
                // lifecycle controller is created.
                await create.CreateAndAddController<ModuleBehaviorController, ModuleBehaviorController.Parameters>(
                    root, new ModuleBehaviorController.Parameters("bff"), null, null, room.Canvas).LoadAsync(CancellationToken.None);
                await create.CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(discount.Id, discount.Type)), null, null, room.Canvas).LoadAsync(CancellationToken.None);

                // The provider is resolved only after both loads, so it reflects the card discount
                // module's entry over the bff default.
                Assert.IsType<CardDiscountBundlesDiscountProvider>(room.Scope.Resolve<IBundlesDiscountProvider>());
                Assert.True(discount.ModeDiscounts[0].ModeDiscountAvailable);
            }
        }

        /// <summary>
        /// A round the player bought no cards for ends with its summary; a 25 % discount boost activated after it asks the
        /// server for the room's new card discount once.
        /// </summary>
        [Fact]
        public async Task A_discount_boost_after_a_round_without_cards_asks_for_the_new_discount_once()
        {
            // Activate on this manager raises BoostActivated, which the module can react to.
            var boosts = new Boosts();
            var requests = 0;
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomBasis.PreGameRack.PreGameRackModule().Load(b);
                new BB.Bingo.RoomModules.CardDiscount.CardDiscountModule().Load(b);
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<System.Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>()));
                b.RegisterInstance<BB.Features.Boosts.IBoostsManager>(boosts);
                // The game's network calls: each request is counted, none is made.
                b.RegisterInstance<System.Func<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>>(() => { requests++; return Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create(); });
                b.RegisterInstance(Defaults<global::ApiCommunication.API.Infra.Conveyor.IRequestConveyor>.Create());
                b.RegisterInstance(new BB.Features.Communication.ServerSession("s", 1, "t", new BB.Features.OneReward.OneRewardInfo(), System.DateTime.UtcNow, "", false, "", "", 7));
            }))
            {
                var discount = room.Scope.Resolve<ICardDiscountInfoProvider>();
                ((IModuleCollector)discount).Collect(new CityModuleDto { card_discount = new CardDiscountDto
                {
                    boostData = new BoostDataDto { percent = "25%" },
                    modes = new[] { new ModeSettingsDto { modeBoostActive = true, bffWidgetStatus = "activated", modeWidgetPercent = "25%" } }
                } });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var create = room.Scope.Resolve<ICreateControllerCommand>();
                await create.CreateAndAddController<ModuleBehaviorController, ModuleBehaviorController.Parameters>(
                    root, new ModuleBehaviorController.Parameters("bff"), null, null, room.Canvas).LoadAsync(CancellationToken.None);
                await create.CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(discount.Id, discount.Type)), null, null, room.Canvas).LoadAsync(CancellationToken.None);

                // Raising RoundSummary.Started ends a round in which no cards were bought.
                room.Scope.Resolve<BB.Bingo.Room.Common.Events.BingoEventAggregator>().Room.RoundSummary.Started.Raise();
                // The boost's city_id 1 matches the session's city.
                boosts.Activate(new BB.Features.Boosts.Models.BoostModel(new BB.Features.Communication.Authentication.Dto.BoostDto { city_id = 1, type_id = 152 }));

                // Exactly one request: the boost asks for the new discount once, and nothing else
                // asked before it.
                Assert.Equal(1, requests);
            }
        }

        /// <summary>The game's boosts: none is active until the test activates one.</summary>
        private sealed class Boosts : BB.Features.Boosts.IBoostsManager
        {
            /// <summary>
            /// Both events start with empty handlers, so Activate works without subscribers.
            /// </summary>
            public event System.Action<BB.Features.Boosts.Models.BoostModel> BoostActivated = b => { };
            public event System.Action<BB.Features.Boosts.Models.BoostModel> BoostExpired = b => { };
            public void Activate(BB.Features.Boosts.Models.BoostModel boost) => BoostActivated(boost);
            /// <summary>
            /// Every query reports no active boost, global or city, until Activate is called.
            /// </summary>
            public System.Collections.Generic.IEnumerable<BB.Features.Boosts.Models.BoostModel> GetActiveGlobalBoosts() => new BB.Features.Boosts.Models.BoostModel[0];
            public System.Collections.Generic.IEnumerable<BB.Features.Boosts.Models.BoostModel> GetActiveCityBoosts(int cityId, bool includeGlobal = true) => new BB.Features.Boosts.Models.BoostModel[0];
            /// <summary>
            /// No boost type is active for any city.
            /// </summary>
            public bool IsCityBoostActive(int cityId, BB.Features.Boosts.Models.BoostType type) => false;
            public System.Collections.Generic.IEnumerable<BB.Features.Boosts.Models.BoostModel> GetActiveBoosts() => new BB.Features.Boosts.Models.BoostModel[0];
            /// <summary>
            /// Update and Dispose do nothing.
            /// </summary>
            public void Update() { }
            public void Dispose() { }
        }
    }
}
