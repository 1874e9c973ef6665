/*
 * Opens the passport controller on the user-info tab and checks two things: the profile page
 * receives its values from the session, and the controller's result carries the session's flag,
 * dauber and frame. PassportScreen adds the left and right page placeholders before it is shown
 * and closes itself with Unit.Nothing once shown. ProfilePage records every With call under a key,
 * calling the avatar and dauber factories at a fixed 10 by 10 size. Art factories, cities,
 * subscriptions and analytics are registered through Answers.Of, and resources resolve from the
 * container through LevelUpTests.ContainerResources. TickUntil drives frames until the controller
 * task completes, and the page and screen assertions run after the container is disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.DailyBonus.Models;
using BB.Features.FeaturedSystem;
using BB.Features.Models;
using BB.Features.Passport.Composition;
using BB.Features.Passport.Controllers;
using BB.Features.Passport.Elements.Daubers;
using BB.Features.Passport.Elements.Flags;
using BB.Features.Passport.Tabs;
using BB.Features.Passport.Tabs.UserInfo.Stamps.Views;
using BB.Features.Passport.Tabs.UserInfo.UserInfoPage;
using BB.Features.Passport.Tabs.UserInfo.UserInfoPage.ExperienceTooltip;
using BB.Features.Passport.Views;
using BB.Features.Composition;
using BB.Features.Resources;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Models;
using BB.UI.ShowingBehavior;
using BB.Utils;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class PassportTests
    {
        /// <summary>The passport popup with the two page placeholders its scene holds; the player closes it once shown.</summary>
        private class PassportScreen : Popup<Unit>, IPassportPopup
        {
            /// <summary>
            /// Holds the last value written through the write-only PassportTab property.
            /// </summary>
            public PassportTab Tab;

            public PassportScreen(Game game) : base(new ContainerNode(game), null)
            {
                // Added to Content before the popup is shown, so both placeholder ids exist by the
                // time pages are placed.
                Content.AddChild(new ContainerNode(game) { Id = "page_left_placeholder" });
                Content.AddChild(new ContainerNode(game) { Id = "page_right_placeholder" });
                // Closing as soon as the popup is shown lets the controller finish without any tab
                // or button clicks.
                WaitUntilShowedAsync().ContinueWith(_ => DoClose(Unit.Nothing));
            }

            /// <summary>
            /// These events are never raised, so no tab switch or join action happens in this
            /// scenario.
            /// </summary>
            public event Action UserInfoClicked, AchievementsClicked, InventoryClicked, JoinEliteClicked;
            public PassportTab PassportTab { set => Tab = value; }
            /// <summary>
            /// Both elite variants return the same popup unchanged, so elite state changes nothing
            /// the test observes.
            /// </summary>
            public IPassportPopup WithElite() => this;
            public IPassportPopup WithJoinElite() => this;
        }

        /// <summary>The profile page as the player reads it; it asks for its avatar and dauber as a real page does.</summary>
        private class ProfilePage : ContentView, IUserInfoPageView
        {
            /// <summary>
            /// Holds the latest value per key; calling the same With method again overwrites the
            /// value rather than adding another.
            /// </summary>
            public readonly Dictionary<string, object> Shown = new Dictionary<string, object>();

            public ProfilePage(Game game) : base(new ContainerNode(game), null) { }

            public event Action AvatarClicked, FlagClicked, DauberClicked, JoinFacebookClicked;
            public event Action<ContainerNode> ExperienceInfoClicked;
            /// <summary>
            /// Returns this so the controller's chained With calls keep working on the same page.
            /// </summary>
            private IUserInfoPageView With(string what, object value) { Shown[what] = value; return this; }
            public IUserInfoPageView WithName(string name) => With("name", name);
            /// <summary>
            /// Calls the factory immediately at 10 by 10, so the avatar view is created while the
            /// page is being built and stored under "avatar".
            /// </summary>
            public IUserInfoPageView WithAvatar(Func<Size, IUserAvatarView> factory) => With("avatar", factory(new Size(10, 10)));
            public IUserInfoPageView WithFlag(IFlagView flagView) => With("flag", flagView);
            public IUserInfoPageView WithDauber(Func<Size, IDauberView> factory) => With("dauber", factory(new Size(10, 10)));
            public IUserInfoPageView WithLevel(long level) => With("level", level);
            public IUserInfoPageView WithExperience(long completed, long needed) => With("experience", (completed, needed));
            public IUserInfoPageView WithTotalBingos(int bingos) => With("bingos", bingos);
            public IUserInfoPageView WithMemberSince(DateTime date) => With("since", date);
            public IUserInfoPageView WithCardsPlayed(int cards) => With("cards", cards);
            public IUserInfoPageView WithStars(long stars) => With("stars", stars);
            public IUserInfoPageView WithStamps(long stamps) => With("stamps", stamps);
            public IUserInfoPageView WithDailyCoins(long coins) => With("coins", coins);
            public IUserInfoPageView WithDailyCredits(long credits) => With("credits", credits);
            public IUserInfoPageView WithAchievments(int achievments) => With("achievements", achievments);
            /// <summary>
            /// Stored only if called, so an absent "facebook" key means the join prompt was never
            /// requested.
            /// </summary>
            public IUserInfoPageView WithJoinFacebook() => With("facebook", true);
            public void ChangeAvatar(UserAvatarViewModel userAvatarModel) { }
        }

        [Fact]
        public async Task Passport_shows_the_players_profile_from_the_session_and_completes_with_their_choices()
        {
            var game = new AgeGateTests.TestGame();
            // The profile as the server's login answer left it in the session.
            var session = new GameSession
            {
                UserProfile = new UserProfileModel { UserId = "u1", UserName = "Alexandrina", Flag = "FR" },
                UserInventory = new UserInventoryModel { DauberId = 3, DauberColor = 2, FrameId = 5, DateCreated = new DateTime(2020, 1, 2),
                    LevelInfo = new LevelInfoModel { Level = 12 } },
                GameInfo = new GameInfoModel { TotalBingos = 40, TotalStars = 77, CardsPlayed = 150 },
                DailyBonus = new DailyBonusModel { Coins = 500, Credits = 4 }
            };
            var page = new ProfilePage(game);
            var screen = new PassportScreen(game);
            IExperienceTooltipView tooltip = null;
            // The variable is declared first so the WithExperience answer can return the same
            // tooltip, keeping chained calls on one object.
            tooltip = Answers.Of<IExperienceTooltipView>(("WithExperience", (Func<object[], object>)(_ => tooltip)));

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new PassportModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(session);
                builder.RegisterInstance(new AuthenticatedSession(default, false, default, default, false, false, false, false, false, false, false, false));
                builder.RegisterInstance<IPassportPopup>(screen).ExternallyOwned();
                builder.RegisterInstance<IUserInfoPageView>(page).ExternallyOwned();
                builder.RegisterInstance(tooltip);
                // The stamps view answers Content with a real node, so it can be attached under
                // the page.
                builder.RegisterInstance(Answers.Of<IStampsView>(("Content", new ContainerNode(game))));
                // The flag, dauber and avatar art is downloaded content; the page gets blank views.
                builder.RegisterInstance(Answers.Of<IFlagViewFactory>(("Create", Answers.Of<IFlagView>())));
                builder.RegisterInstance(Answers.Of<IDauberViewFactory>(("Create", Answers.Of<IDauberView>())));
                builder.RegisterInstance(Answers.Of<IUserAvatarViewFactory>(("Create", Answers.Of<IUserAvatarView>())));
                builder.RegisterInstance(Answers.Of<IUserAvatarViewModelFactory>());
                // The city repository lists no cities.
                builder.RegisterInstance(Answers.Of<ICitiesRepository>(("List", Array.Empty<CityModel>())));
                builder.RegisterInstance(Answers.Of<ITriggerFeatureWithSocialLoginCommand>());
                builder.RegisterInstance(Answers.Of<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>());
                // Each subscription type asked for gets a new answer object.
                builder.RegisterInstance<Func<SubscriptionType, ISubscriptionFacade>>(type => Answers.Of<ISubscriptionFacade>());
                // Views requested as downloaded resources, such as the registered page, come
                // straight from the container.
                builder.RegisterDelegate<ICreateResourceCommand>(c => new LevelUpTests.ContainerResources(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                using (var authenticated = container.OpenScope("Authenticated"))
                {
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        authenticated.Resolve<IShowingBehaviorManager>());
                    var root = authenticated.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // The user-info tab is requested, which the final assertion on screen.Tab
                    // confirms.
                    var running = authenticated.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<PassportController, PassportController.Parameters, PassportController.Result>(
                        root, new PassportController.Parameters { InitialTab = PassportTab.UserInfo }, viewContext: viewContext);
                    await AgeGateTests.TickUntil(game, () => running.IsCompleted);

                    Assert.True(running.IsCompleted);
                    var result = await running;
                    Assert.True(result.IsCompleted);
                    // No choice was clicked, so the result repeats the session's values: flag FR,
                    // dauber 3, colour 2, frame 5.
                    Assert.Equal(("FR", 3, 2, 5), (result.Result.Flag, result.Result.DauberId, result.Result.DauberColorId, result.Result.AvatarFrameId));
                }
            }

            Assert.Equal(PassportTab.UserInfo, screen.Tab);
            // The session name is cut to its first nine characters followed by "...".
            Assert.Equal("Alexandri...", page.Shown["name"]);
            // The level arrives as a long, 12L, taken from the inventory's level info.
            Assert.Equal(12L, page.Shown["level"]);
            Assert.Equal(77L, page.Shown["stars"]);
            Assert.Equal(40, page.Shown["bingos"]);
            // Daily coins come from the session's daily bonus, which is 500.
            Assert.Equal(500L, page.Shown["coins"]);
            Assert.Equal(new DateTime(2020, 1, 2), page.Shown["since"]);
            // The join prompt is not added in this session.
            Assert.False(page.Shown.ContainsKey("facebook"));
        }
    }
}
