using BB.Assets;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomModules.RoundEvents.EventsBadge;
using BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.Controllers;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace BB.Bingo.Tests
{
    public class RoundEventsTests
    {
        /// <summary>
        /// The room's event badges take the room's badge view factory ("BingoBadgeViewFactory"): while the bff
        /// module is active, the free round badge the room shows is the bff one. The room's promo badges can be made.
        /// </summary>
        [Fact]
        public void With_the_bff_module_active_the_rooms_free_round_badge_is_the_bff_badge()
        {
            var game = new TestGame();
            var bffBadge = Defaults<IBffFreeRoundBadgeView>.With(("Content", new ContainerNode(game)));
            var promoBadge = Defaults<IContentPromoBadgeView>.Create();
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The game's badges and the round events module in BingoModules' order.
                new BB.Features.Badges.Composition.BadgesModule().Load(b);
                new BB.Bingo.RoomModules.RoundEvents.RoundEventsModule().Load(b);
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.With(("IsActive", true)));
                b.RegisterInstance<IUiFactory>(new BffBadgeViews(bffBadge));
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardDescriptionTextCreator>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.StyleUi.IStyleUiViewFactory>.Create());
                b.Register<BB.Features.CityFreeRounds.FreeRoundRewardFacade>();
                // The game's optional resources (BB.Features ResourcesModule): the promo badge's scene.
                b.RegisterInstance(Defaults<BB.Features.Resources.ICreateOptionalResourceCommand>.With(("ExecuteAsync", Task.FromResult(new OperationResult<IContentPromoBadgeView>(promoBadge)))));
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<System.Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>()));
            }))
            {
                var badge = room.Scope.Resolve<IControllerFactory>().CreateEx<FreeRoundBadgeController>().WithCanvas(room.Canvas).Build();
                badge.Start();

                Assert.Contains(bffBadge.Content, room.Canvas.Children);

                // The room's promo badges are made by trying their paths in order (BB.Bingo's own priority command).
                var promo = room.Scope.Resolve<IPromoBadgeViewFactory>().CreateRoundPromoBadgeViewAsync("spring", CancellationToken.None).Result;
                Assert.Same(promoBadge, promo.Result);
            }
        }

        /// <summary>The feature events badge, which the room's badges controller creates for a room feature event, takes the module's events info views factory (with the bff module inactive, the empty events info view).</summary>
        [Fact]
        public void The_feature_events_badge_can_be_created()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Features.Badges.Composition.BadgesModule().Load(b);
                new BB.Bingo.RoomModules.RoundEvents.RoundEventsModule().Load(b);
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance<IUiFactory>(new BffBadgeViews(Defaults<BB.Features.Badges.Views.IRoomEventBadgeView>.With(("Content", new ContainerNode(new TestGame())))));
                b.RegisterInstance(Defaults<BB.Bingo.Common.Session.IBingoSession>.With(("City", new BB.Features.City.Models.CityModel { Id = 1 })));
                b.RegisterInstance<System.Func<int, BB.Features.CityEvents.ICityEventsProvider>>(id => Defaults<BB.Features.CityEvents.ICityEventsProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardDescriptionTextCreator>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.StyleUi.IStyleUiViewFactory>.Create());
            }))
                Assert.NotNull(room.Scope.Resolve<IControllerFactory>().CreateEx<FeatureEventsBadgeController>().WithCanvas(room.Canvas).Build());
        }

        /// <summary>
        /// The sale badge, which the room's badges controller stops and starts again as its tab goes and comes back: the
        /// badge shown after the restart is a live one, not the one the stop destroyed.
        /// </summary>
        [Fact]
        public void The_sale_badge_shows_again_when_its_tab_comes_back()
        {
            var views = new TextBadgeViews(new TestGame());
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Features.Badges.Composition.BadgesModule().Load(b);
                new BB.Bingo.RoomModules.RoundEvents.RoundEventsModule().Load(b);
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance<IUiFactory>(views);
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardDescriptionTextCreator>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.StyleUi.IStyleUiViewFactory>.Create());
            }))
            {
                var badge = room.Scope.Resolve<IControllerFactory>().CreateEx<SaleBadgeController>().WithCanvas(room.Canvas).Build();
                badge.Start();
                badge.Stop();
                badge.Start();

                var shown = views.Created[views.Created.Count - 1].Content;
                Assert.Contains(shown, room.Canvas.Children);
                Assert.False(shown.IsDisposed);
            }
        }

        /// <summary>The game's view factory for text badges: each badge it makes is a scene of its own.</summary>
        private sealed class TextBadgeViews : IUiFactory
        {
            private readonly TestGame _game;
            public readonly System.Collections.Generic.List<IContentView> Created = new System.Collections.Generic.List<IContentView>();
            public TextBadgeViews(TestGame game) => _game = game;
            public TView Create<TView>(bool initialize = true) where TView : IContentView
            {
                if (typeof(TView) != typeof(BB.Features.Badges.Views.ITextBadgeView))
                    return Defaults<IUiFactory>.Create().Create<TView>(initialize);
                var view = new BB.Features.Badges.Views.TextBadgeView(new ContainerNode(_game), null);
                Created.Add(view);
                return (TView)(object)view;
            }
            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => Create<TView>(initialize);
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
        }

        /// <summary>The game's view factory (the badges' scenes are not part of the game's code): it has the bff free round badge.</summary>
        private sealed class BffBadgeViews : IUiFactory
        {
            private readonly IContentView _badge;
            public BffBadgeViews(IContentView badge) => _badge = badge;
            public TView Create<TView>(bool initialize = true) where TView : IContentView
                => _badge is TView badge && typeof(TView) != typeof(IContentView) ? badge : Defaults<IUiFactory>.Create().Create<TView>(initialize);
            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => Create<TView>(initialize);
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
        }
    }
}
