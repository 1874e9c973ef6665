using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge;
using BB.Bingo.RoomBasis.Ranks;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomModules.Lightning;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using BB.Bingo.RoomModules.Lightning.Rank;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Composition.Infra;
using BB.Features.PowerUps.Models;
using BB.MonosyneExt;
using Ioc;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class LightningTests
    {
        [Fact]
        public async Task The_lightning_module_bootstrapped_by_its_id_runs_the_lightning_power_up_the_player_fires_and_sends_it_with_the_cards()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                new LightningModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the lightning: the config files (none loads here),
                // the asset downloads and the room's session.
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
            }))
            {
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var lightning = room.Scope.Resolve<ILightningInfoProvider>();
                Assert.True(((IModuleCollector)lightning).Collect(new CityModuleDto { lightning_bonus = new LightningDto
                {
                    skinName = "storm", modes = new LightningModeDto[0], tooltip = new LightningTooltipDto()
                } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(lightning.Id, lightning.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The player fires the lightning power-up: of the room's power-up controller factories, as the
                // round's power-up badge takes them in turn, one builds its controller.
                var parameters = new PowerUpControllerParameters(PowerUpType.Lightning, Defaults<IPowerUpCharger>.Create(), new IBingoCard[0], false);
                PowerUpControllerBase powerUp = null;
                foreach (var factory in room.Scope.Resolve<IPowerUpControllerFactory[]>())
                {
                    var created = await factory.CreateAsync(parameters, room.Canvas, null, CancellationToken.None);
                    if (created.IsCompleted)
                    {
                        powerUp = created.Result;
                        break;
                    }
                }
                Assert.NotNull(powerUp);

                // Run, it sends the cards with the power-up to the server and ends (its effect's scene is not loaded).
                root.AddController(powerUp);
                var result = await powerUp.Result;
                Assert.Equal((PowerUpType.Lightning, PowerUpResulType.Success), (result.PowerUpType, result.ResultType));
                Assert.Contains(MessagesConstants.GameUserCardUpdate, server.Sent);
                root.RemoveController(module);
            }
        }

        /// <summary>
        /// The round's cards load while the server's lightning configs lack one of them: the cards that have a config
        /// still get their progress bars.
        /// </summary>
        [Fact]
        public async Task The_cards_with_a_lightning_config_get_their_progress_bars_when_an_earlier_card_has_none()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new LightningModule(Defaults<IDeviceInfo>.Create()).Load(b);
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
            }))
            {
                // The server's lightning messages and the bars' views, which keep what the room asked for.
                var configs = new Core.Events.HistoricalEventSource<LightningCardConfigsModel>();
                var views = Asked<BB.Bingo.RoomModules.Lightning.Common.ILightningViewsFactory>.Create(out var asked);
                room.Bootstrap(room.Scope.Resolve<ILightningInfoProvider>().Id, b =>
                {
                    b.RegisterInstance(Defaults<BB.Bingo.RoomModules.Lightning.Common.Communication.Services.ILightningCommunicationService>.With(
                        ("LightningCardConfigsReceived", configs), ("LightningPowerUpCompletedCardsReceived", new Core.Events.EventSource<LightningPowerUpCompletedCardsModel>())));
                    b.RegisterInstance(views);
                });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.RoomModules.Lightning.JackpotWidget.LightningRoundCardsProgressBarsController>(root);

                configs.Raise(new LightningCardConfigsModel { cardConfigs = new[] { new LightningCardConfigModel { cardId = 8, progressBarSize = 10, daubValues = new int[0] } } });
                room.Scope.Resolve<BB.Bingo.Room.Common.Events.BingoEventAggregator>().Room.BingoCardsLoaded.Raise(
                    new[] { Defaults<IBingoCard>.With(("Id", 7)), Defaults<IBingoCard>.With(("Id", 8)) });

                await BingoScope.Until(() => asked.Contains("CreateCardProgressBarViewAsync"), () => room.Pulse.Pulsate(16f));
            }
        }

        /// <summary>
        /// The player opens the pre-round jackpots popup while an increment promo runs, and the widget stops (the round
        /// starts) with the popup still open. The promo's timers stop with it: the room's frames after that raise no error.
        /// </summary>
        [Fact]
        public async Task The_pre_round_widget_stopped_with_its_popup_open_during_an_increment_promo_leaves_no_promo_timers_running()
        {
            using (var room = new BingoScope(new RoomServer(), b => new LightningModule(Defaults<IDeviceInfo>.Create()).Load(b)))
            {
                // The widget and its popup over blank scenes; the popup stays open until the test ends.
                var widget = new BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views.LightningPreRoundBffWidgetView(room.BlankScene("widget"), null);
                var popup = new BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views.LightningPreRoundMaximizedWidgetView(room.BlankScene("popup"), null);
                var shown = new TaskCompletionSource<Core.OperationResult<Unit>>();
                room.Bootstrap(room.Scope.Resolve<ILightningInfoProvider>().Id, b =>
                {
                    // The services kept outside the widget: its views, the lightning's and the bff mode's data (one mode
                    // without jackpots), the promo badge, the room's promos and the popups.
                    b.RegisterInstance(Defaults<BB.Bingo.RoomModules.Lightning.Common.ILightningViewsFactory>.With(
                        ("CreatePreRoundBffWidgetViewAsync", Task.FromResult(new Core.OperationResult<BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views.ILightningPreRoundBffWidgetView>(widget))),
                        ("CreatePreRoundMaximizedWidgetViewAsync", Task.FromResult(new Core.OperationResult<BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views.ILightningPreRoundMaximizedWidgetView>(popup)))));
                    b.RegisterInstance(Defaults<ILightningInfoProvider>.With(
                        ("Config", LightningConfig.Default),
                        ("RoundModel", new LightningRoundModel(new[] { new LightningModeModel(0, new LightningJackpotModel[0]) })),
                        ("JackpotAmounts", new LightningJackpotAmountModel[0])));
                    b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.With(("CurrentMode", new BB.Bingo.RoomBasis.Bff.Common.Models.ModeModel())));
                    b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round.IRoundPromoBadgeViewPresenter>.Create());
                    b.RegisterInstance<BB.Bingo.Room.Common.Promo.IBingoRoomPromosService>(new IncrementPromoRunning());
                    b.RegisterInstance(Defaults<IShowPopupCommand>.With(("ShowPopupAsync", shown.Task)));
                });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var controller = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.LightningPreRoundBffWidgetController>(root, canvas: room.Canvas);
                await BingoScope.Until(() => room.Canvas.Children.Contains(widget.Content), () => { });

                widget.Content.FindById<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("unwrap_btn").DoClick();
                root.RemoveController(controller);

                // The room's frames go on past the promo's show interval.
                ((FramePulse)BB.MonosyneExt.Utils.NodeUtils.GetFramePulse(room.Canvas)).Pulsate(LightningConfig.Default.IncrementPromoIntervalMs + 1000f);
                shown.SetResult(new Core.OperationResult<Unit>());
            }
        }

        /// <summary>The room's promos with an increment promo running for an hour.</summary>
        private sealed class IncrementPromoRunning : BB.Bingo.Room.Common.Promo.IBingoRoomPromosService
        {
            private readonly BB.Bingo.Room.Common.Promo.IPromo _promo = Defaults<BB.Bingo.Room.Common.Promo.IPromo>.With(
                ("Type", BB.Bingo.Room.Common.Promo.PromoType.LightningIncrementPromo), ("IsActive", true), ("EndTime", System.DateTime.UtcNow.AddHours(1)));
            public event System.Action<BB.Bingo.Room.Common.Promo.IPromo> PromoActivated { add { } remove { } }
            public event System.Action RoundActivePromosUpdated { add { } remove { } }
            public event System.Action<BB.Bingo.Room.Common.Promo.IPromo> PromoEnded { add { } remove { } }
            public void Start() { }
            public void Stop() { }
            public bool IsPromoActive(BB.Bingo.Room.Common.Promo.PromoType type) => type == _promo.Type;
            public bool IsAnyPromoActive(params BB.Bingo.Room.Common.Promo.PromoType[] types) => types.Contains(_promo.Type);
            public bool IsAnyPromoActiveInRound(params BB.Bingo.Room.Common.Promo.PromoType[] types) => types.Contains(_promo.Type);
            public bool TryGetActivePromo<T>(BB.Bingo.Room.Common.Promo.PromoType type, out T promo) where T : class, BB.Bingo.Room.Common.Promo.IPromo
            {
                promo = type == _promo.Type ? (T)_promo : null;
                return promo != null;
            }
            public bool TryGetLongestRoundPromo(out BB.Bingo.Room.Common.Promo.IPromo promo, System.Predicate<BB.Bingo.Room.Common.Promo.IPromo> predicate)
            {
                promo = null;
                return false;
            }
            public IReadOnlyList<BB.Bingo.Room.Common.Promo.IPromo> GetActivePromos() => new[] { _promo };
        }

        /// <summary>A blank stand-in, as Defaults, that keeps the names of the members asked of it.</summary>
        public class Asked<T> : Defaults<T> where T : class
        {
            private readonly System.Collections.Concurrent.ConcurrentQueue<string> _names = new System.Collections.Concurrent.ConcurrentQueue<string>();

            public static T Create(out System.Collections.Concurrent.ConcurrentQueue<string> names)
            {
                var proxy = System.Reflection.DispatchProxy.Create<T, Asked<T>>();
                names = ((Asked<T>)(object)proxy)._names;
                return proxy;
            }

            protected override object Invoke(System.Reflection.MethodInfo method, object[] args)
            {
                _names.Enqueue(method.Name);
                return base.Invoke(method, args);
            }
        }

        /// <summary>
        /// On a phone (the layout the ranks module is composed for), a lightning room's rank board is the lightning
        /// module's own: once the module has bootstrapped, the room's rank view factory takes its view.
        /// </summary>
        [Fact]
        public void On_a_phone_the_lightning_rooms_rank_board_is_the_lightning_modules_own()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new RanksModule(Defaults<IDeviceInfo>.With(("ScreenLayoutType", ScreenLayoutType.Mobile))).Load(b);
                new LightningModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's player avatars and flags the rank items take, kept outside the room.
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.IUserAvatarViewModelFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.Views.IUserAvatarViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.UserInfo.Country.IFlagViewFactory>.Create());
            }))
            {
                var lightning = room.Scope.Resolve<ILightningInfoProvider>();
                Assert.True(((IModuleCollector)lightning).Collect(new CityModuleDto { lightning_bonus = new LightningDto
                {
                    skinName = "storm", modes = new LightningModeDto[0], tooltip = new LightningTooltipDto()
                } }).Collected);
                room.Bootstrap(lightning.Id);

                Assert.IsAssignableFrom<ILightningRankView>(room.Scope.Resolve<IRankViewFactory>().Create());
            }
        }

        /// <summary>
        /// At the mini game's end its jackpots show one after another: each waits for the character's jackpot win to
        /// give its cue, then its win view takes its amount and plays; the task ends only when the last has shown.
        /// </summary>
        [Fact]
        public async Task The_mini_games_jackpots_show_one_after_another_each_at_the_characters_cue()
        {
            using (var room = MiniGameRoom(out var view, out var character, out var scene))
            {
                var jackpots = new[] { (LightningRewardType.Mini, 100L), (LightningRewardType.Major, 500L) }.Select((j, i) =>
                    new LightningMiniGameReward(null, i, j.Item1, new LightningJackpotWinView(room.BlankScene($"jackpot_win_{i}"), null), j.Item2)).ToList();
                var widget = view.Content.FindById<ContainerNode>("minigame_widget_ph");

                var shown = room.Scope.Resolve<ILightningAnimator>().ShowJackpotAnimationsAsync(view, jackpots, CancellationToken.None);
                for (var i = 0; i < jackpots.Count; i++)
                {
                    // The character plays its jackpot win for this jackpot; the jackpot waits for its cue.
                    await BingoScope.Until(() => scene.Count(e => e == "win_jackpot") == i + 1, () => Pulse(view));
                    Assert.DoesNotContain(jackpots[i].WinView.Content, widget.Children);
                    Assert.False(shown.IsCompleted);

                    character.SendEvent(new ParamEvent<string>("start_show_jackpot"));
                    await BingoScope.Until(() => widget.Children.Contains(jackpots[i].WinView.Content), () => { });
                    Assert.Equal(jackpots[i].Amount.ToString(), jackpots[i].WinView.Content.FindById<AbstractTextRendererNode>("tf_value").GetText());
                }

                await BingoScope.Until(() => shown.IsCompleted, () => Pulse(view));
                Assert.Equal(2, scene.Count(e => e == "win_jackpot"));
            }
        }

        /// <summary>
        /// A spin that locks rewards refills the respins counter: it waits for the character's cue, pops as a refill,
        /// takes the new count at the counter's own cue and holds for the config's delay before the next spin.
        /// </summary>
        [Fact]
        public async Task A_refill_of_the_respins_counter_waits_for_the_characters_cue_and_the_counters()
        {
            using (var room = MiniGameRoom(out var view, out var character, out var scene))
            {
                var counter = view.Content.FindById<ControlNode>("spin_counter");
                counter.StateMachine.EventPosted += e => scene.Add(e.Name);
                var count = view.Content.FindById<AbstractTextRendererNode>("count_tf");
                view.SetRespinsCount(1);

                var updated = room.Scope.Resolve<ILightningAnimator>().ShowSpinCounterUpdatingAsync(view, true, 3, CancellationToken.None);
                await Task.Delay(50);
                Assert.DoesNotContain("pop_reset", scene);

                character.SendEvent(new ParamEvent<string>("start_switch_counter"));
                await BingoScope.Until(() => scene.Contains("pop_reset"), () => { });
                Assert.Equal("1", count.GetText());

                counter.SendEvent(new ParamEvent<string>("change_count"));
                await BingoScope.Until(() => count.GetText() == "3", () => { });
                Assert.False(updated.IsCompleted);
                await BingoScope.Until(() => updated.IsCompleted, () => Pulse(view));
            }
        }

        /// <summary>
        /// A lightning room with its module bootstrapped and the mini game's view over a blank scene, whose character's
        /// states the scene list records.
        /// </summary>
        private static BingoScope MiniGameRoom(out LightningMiniGameView view, out ControlNode character, out List<string> scene)
        {
            var room = new BingoScope(new RoomServer(), b => new LightningModule(Defaults<IDeviceInfo>.Create()).Load(b));
            room.Bootstrap(room.Scope.Resolve<ILightningInfoProvider>().Id);
            // The scene's character is a control with its states.
            var root = room.BlankScene("minigame");
            character = new ControlNode(room.Game) { Id = "character" };
            character.StateMachine.IsPlaceholder = true;
            root.AddChild(character);
            view = new LightningMiniGameView(root, null);
            var states = scene = new List<string>();
            character.StateMachine.EventPosted += e => states.Add(e.Name);
            return room;
        }

        private static void Pulse(LightningMiniGameView view) => ((FramePulse)view.FramePulse).Pulsate(500f);
    }
}
