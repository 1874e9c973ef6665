/*
 * Runs the side panel's menu path end to end: pressing the menu button view makes
 * SidePanelController show the menu popup, the popup closes itself with a preset choice, and the
 * inventory command records the tab and city it was asked to open. A real Autofac container holds
 * the root services and the real popup and controller commands. The Authenticated scope adds
 * MenuPanelModule, both panel controllers, the test's views and sessions, and Answers.Of instances
 * for every other collaborator. The settings provider keeps its keys as files in a fresh temporary
 * directory, and the finally block deletes that directory even when the test fails. The views
 * implement their interfaces with members that ignore their input, so only the press, the popup's
 * result and the recorded inventory call carry the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BB.App.Composition;
using BB.App.Map.Events;
using BB.App.Panels.Side;
using BB.App.Panels.Side.Menu;
using BB.App.Panels.Side.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.Inventory;
using BB.Features.Models.Bonus.BingoPoints;
using BB.Features.Settings;
using BB.Features.Tests;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using BB.Features.VipChat.Views;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Settings;
using Core.Storage;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;

namespace BB.App.Tests
{
    public class PanelsTests
    {
        /// <summary>The side panel's menu button as the player uses it.</summary>
        private class MenuButton : ContentView, IOpenMenuPanelButtonView
        {
            /// <summary>
            /// The content is a new container node; the test later checks that the side panel
            /// attached it to the canvas.
            /// </summary>
            public MenuButton(Game game) : base(new ContainerNode(game), null) { }
            /// <summary>
            /// Clicked starts with an empty delegate, so Press never hits a null event even before
            /// the controller subscribes.
            /// </summary>
            public event Action Clicked = delegate { };
            /// <summary>
            /// Setting Hidden changes nothing, so the button stays in the tree whatever the panel
            /// asks.
            /// </summary>
            public bool Hidden { set { } }
            public IVipChatUnreadMessagesComponent UnreadMessagesComponent => null;
            public string NavigationTag => "MenuButton";
            /// <summary>
            /// Cancel returns the default CancelResult.
            /// </summary>
            public CancelResult Cancel() => default;
            /// <summary>
            /// Press raises Clicked as a tap on the menu button would.
            /// </summary>
            public void Press() => Clicked();
        }

        /// <summary>The menu popup; once shown, the player picks the entry in Choice.</summary>
        private class Menu : Popup<MenuPanelResult>, IMenuPanelView
        {
            /// <summary>
            /// The result the popup closes with; it is read when the popup is shown, not at
            /// construction, so an object initializer that sets it after the constructor still
            /// takes effect.
            /// </summary>
            public MenuPanelResult Choice;
            /// <summary>
            /// Set to true once the popup has been shown, so the test can tell the popup went
            /// through the showing path.
            /// </summary>
            public bool Shown;

            public Menu(Game game) : base(new ContainerNode(game), null)
            {
                // The continuation runs synchronously on the thread that completes the show: it
                // records Shown and closes the popup with Choice at once, so the menu controller
                // gets its result without any further input.
                WaitUntilShowedAsync().ContinueWith(_ => { Shown = true; DoClose(Choice); }, TaskContinuationOptions.ExecuteSynchronously);
            }

            public event Action<bool> FullscreenSettingChanged;
            public event Action<bool> VoiceSettingChanged;
            public event Action<bool> MusicSettingChanged;
            public event Action<bool> SoundSettingChanged;
            public event Action<bool> FriendRequestNotificationSettingChanged;
            public event Action SupportClicked;
            public event Action LogoutClicked;
            public event Action SecretClicked;
            public event Action PersonalizedAdsToggleOffClicked;
            public event Action PanelShowed;
            public IVipChatUnreadMessagesComponent UnreadMessagesComponent => null;
            public bool IsPersonalizedAdsToggleTurnedOn => false;
            public ButtonAsCheckbox MusicCheckbox => null;
            public ButtonAsCheckbox SoundCheckbox => null;
            public ButtonAsCheckbox VoiceCheckbox => null;
            public ContainerNode SlotsPlaceholder => null;
            /// <summary>
            /// The builder-style With methods ignore their values and return this, so chained calls
            /// on the view keep working.
            /// </summary>
            public IMenuPanelView WithLevel(long level) => this;
            public IMenuPanelView WithLevelProgress(float progress) => this;
            public IMenuPanelView WithUserId(string id) => this;
            public IMenuPanelView WithVersion(string version) => this;
            public IMenuPanelView WithFullscreen() => this;
            public IMenuPanelView WithFullscreenEnabled(bool enabled) => this;
            public IMenuPanelView WithVoiceEnabled(bool enabled) => this;
            public IMenuPanelView WithMusicEnabled(bool enabled) => this;
            public IMenuPanelView WithSoundEnabled(bool enabled) => this;
            public IMenuPanelView WithFriendRequestNotificationEnabled(bool enabled) => this;
            public IMenuPanelView WithGiftCenter() => this;
            public IMenuPanelView WithUserAvatar(UserAvatarViewModel model) => this;
            public IMenuPanelView WithRoomName(string roomName) => this;
            public IMenuPanelView WithoutLogout() => this;
            public IMenuPanelView WithBingoPoints(BingoPointsInfo bingoPoints) => this;
            /// <summary>
            /// The void members do nothing; the menu's display state plays no part in this test.
            /// </summary>
            public void WithGiftCount(int count) { }
            public void WithTournamentRounds(int count) { }
            public void HideBingoPoints() { }
            public void HideTournament() { }
            public void ShowTournament() { }
            public void ShowVipChatBox() { }
            public void HideVipChatBox() { }
            public void HideReturnToMapButton() { }
            public void ShowReturnToMapButton() { }
            public void HideInventoryButton() { }
            public void ShowInventoryButton() { }
            public void ShowConnectButton() { }
            public void HideConnectButton() { }
            public void ShowConnectGiftIcon() { }
            public void ShowSlots() { }
            public void HideSlots() { }
            public void SetMenuMode(bool isInGame) { }
            public void SetPersonalizedAdsCheckboxState(bool ccpaAccepted) { }
            public void HidePersonalizedAdsMenuItem() { }
            public void ShowPersonalizedAdsMenuItem(bool ccpaAccepted) { }
        }

        /// <summary>The inventory feature's command: which tab of which city it was asked to open.</summary>
        private class Inventory : IOpenUserInventoryCommand
        {
            /// <summary>
            /// One entry per ExecuteAsync call, holding the requested tab and city id in call
            /// order.
            /// </summary>
            public readonly List<(InventoryTab Tab, int CityId)> Opened = new List<(InventoryTab, int)>();

            /// <summary>
            /// Records only the initial tab and city id, ignores the controller, view context,
            /// profile-edit flag and tier number, and completes synchronously.
            /// </summary>
            public Task ExecuteAsync(ControllerBase controller, InventoryTab initialTab, int cityId = default, IViewContext viewContext = default,
                bool editProfileRequested = false, int tierNumber = default)
            {
                Opened.Add((initialTab, cityId));
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// This test checks one tap through to one inventory request, with the menu shown in
        /// between.
        /// </summary>
        [Fact]
        public async Task The_side_panels_menu_button_opens_the_menu_and_its_inventory_entry_opens_the_inventory()
        {
            // A Guid in "N" format (32 hex digits, no hyphens) makes the directory unique for each
            // run, so parallel or repeated runs do not share settings files.
            var root = Path.Combine(Path.GetTempPath(), "s27-panels-" + Guid.NewGuid().ToString("N"));
            var game = new AgeGateTests.TestGame();
            var button = new MenuButton(game);
            // The menu is told in advance to close with InventoryClicked, as if the player picked
            // the inventory entry.
            var menu = new Menu(game) { Choice = MenuPanelResult.InventoryClicked };
            var inventory = new Inventory();
            // Each setting key is stored as its own JSON file in the temporary directory.
            var settingsProvider = new ApplicationSetttingsProvider(
                new FilePerKeyValueStorage(new XStorage().OpenDirectory(root), new JsonObjectSerializer()));
            var navigationStack = new NavigationStack();
            // The try/finally removes the directory even when an assertion fails or the container
            // throws.
            try
            {
                using (IContainer container = new AutofacContainer())
                {
                    var builder = container.CreateBuilder();
                    new ShowingBehaviorModule().Load(builder);
                    builder.RegisterInstance<Game>(game);
                    builder.RegisterInstance(settingsProvider);
                    // SoundSettings is a single instance, so every resolve shares one object over
                    // the same settings provider.
                    builder.Register<SoundSettings>().SingleInstance();
                    builder.RegisterInstance(navigationStack);
                    builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                    // The real ShowPopupCommand shows the menu, so the popup's
                    // WaitUntilShowedAsync completes through the normal showing path.
                    builder.Register<IShowPopupCommand, ShowPopupCommand>();
                    builder.Register<IControllerFactory, ControllerFactory>();
                    builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                    builder.Build();

                    // The panels live in the scope the game opens after login.
                    using (var scope = container.OpenScope(Scopes.Authenticated, b =>
                    {
                        // The menu panel's module goes into the Authenticated scope, so its
                        // services exist only while that scope is open.
                        new MenuPanelModule().Load(b);
                        // As HudModule registers them.
                        b.RegisterController<SidePanelController>();
                        b.RegisterController<MenuPanelController>();
                        b.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                        // Both views are ExternallyOwned: the scope does not dispose them, and the
                        // test reads them after the scope has used them.
                        b.RegisterInstance<IOpenMenuPanelButtonView>(button).ExternallyOwned();
                        b.RegisterInstance<IMenuPanelView>(menu).ExternallyOwned();
                        b.RegisterInstance<IOpenUserInventoryCommand>(inventory);
                        // The session carries an empty profile and inventory; the menu panel reads
                        // it from the scope.
                        b.RegisterInstance(new GameSession
                        {
                            UserProfile = new UserProfileModel(),
                            UserInventory = new UserInventoryModel()
                        });
                        // The authenticated session uses the guest platform and guest auth types,
                        // with every boolean flag false.
                        b.RegisterInstance(new AuthenticatedSession(Platform.Guest, false, AuthFeatureTypes.Guest, AuthFeatureTypes.Guest,
                            false, false, false, false, false, false, false, false));
                        // A single MapEventAggregator is shared by everything in the scope that
                        // resolves it.
                        b.Register<MapEventAggregator>().SingleInstance();
                        // Outside the menu's job: its other features, settings and analytics.
                        foreach (var type in MenuPanelCollaborators)
                        {
                            // Answers.Of<T> is generic, so reflection closes it over the runtime
                            // type; As(type) then registers the object-typed result under the
                            // interface.
                            var proxy = typeof(TournamentsTests.Answers).GetMethod(nameof(TournamentsTests.Answers.Of)).MakeGenericMethod(type)
                                .Invoke(null, new object[] { Array.Empty<(string, object)>() });
                            b.RegisterInstance(proxy).As(type);
                        }
                    }))
                    {
                        // The game is initialized before the canvas joins it as a component, so
                        // the canvas takes part in the game's ticks.
                        game.Initialize();
                        var canvas = new ContainerNode(game);
                        game.AddComponent(canvas);
                        // The view context binds the canvas, the navigation stack and a thread
                        // guard on the current thread, and uses the scope's showing behaviour
                        // manager.
                        var viewContext = new ViewContext(canvas, navigationStack, new ThreadGuard(new CurrentThreadEnvironment()),
                            TournamentsTests.Answers.Of<global::EventStream.IEventStream>(), scope.Resolve<IShowingBehaviorManager>());
                        // The side panel is created with default parameters on the canvas.
                        var side = scope.Resolve<IControllerFactory>().CreateEx<SidePanelController, Parameters>(Parameters.Default)
                            .WithCanvas(canvas).WithContext(viewContext).Build();
                        side.Start();
                        // Once started, the side panel has attached the button's content directly
                        // to the canvas.
                        Assert.Same(canvas, button.Content.Parent);

                        // The player presses the menu button and picks the inventory: outside a game it opens on its first tab.
                        button.Press();
                        // The menu opens and closes asynchronously, so the test ticks until the
                        // inventory command has been called.
                        await AgeGateTests.TickUntil(game, () => inventory.Opened.Count > 0);
                        Assert.True(menu.Shown);
                        // A single request: tab UserInfo with city id 0, the default for cityId in
                        // the command's signature.
                        Assert.Equal(new[] { (InventoryTab.UserInfo, 0) }, inventory.Opened);
                    }
                }
            }
            finally
            {
                // Directory.Delete with true removes the directory and all the settings files
                // inside it.
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Interfaces that the menu panel and side panel controllers need but that play no part in
        /// this test; each gets an Answers.Of instance with no answers.
        /// </summary>
        private static readonly Type[] MenuPanelCollaborators =
        {
            typeof(BB.Device.IDeviceInfo), typeof(IExperienceEventProducer), typeof(BB.Features.Support.IOpenSupportPageCommand),
            typeof(BB.Environment.IFullScreen), typeof(BB.Features.User.Avatar.IUserAvatarViewModelFactory),
            typeof(BB.Features.GiftCenter.Icon.IGiftsCounterService), typeof(BB.Features.DailyTournaments.ITournamentStateProvider),
            typeof(BB.Features.DailyTournaments.ITournamentCounter), typeof(BB.Features.Session.ISessionEventAggregator),
            typeof(BB.Features.Settings.IGameSettings), typeof(BB.Features.City.ICitiesRepository), typeof(BB.Logging.ISendLogsCommand),
            typeof(BB.Features.InGameNotifications.IInGameNotificationsFacade), typeof(BB.Features.About.Commands.IOpenAboutPopupCommand),
            typeof(BB.Features.GiftCenter.IGiftCenterSettings), typeof(BB.Features.BingoPoints.BingoPointsService.IBingoPointsService),
            typeof(BB.Features.VipChat.Infrastructure.IVipChatStateProvider), typeof(BB.Features.Login.Common.ILoginInfoProvider),
            typeof(BB.Features.Bsn.IBingoSocialNetworkSettings), typeof(BB.Features.VideoAds.Ccpa.Common.ICcpaFacade),
            typeof(BB.Features.VideoAds.Ccpa.Common.ICcpaSettings), typeof(BB.Features.Bsn.Notifications.IBsnNotificationsSettings),
            typeof(BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade), typeof(BB.Features.VideoAds.Ccpa.Analytics.ICcpaAnalytics),
            typeof(BB.Features.Community.Commands.IOpenCommunityPopupCommand), typeof(BB.Features.Community.Analytics.ICommunityPopupAnalytics),
            typeof(BB.App.Map.IMapSettings), typeof(BB.Features.Utils.ISceneHolder), typeof(BB.Features.BingoPoints.IBingoPointsSettings),
            typeof(BB.Features.Resources.ICreateResourceCommand), typeof(BB.Features.VipUi.IVipUiSettings),
        };
    }
}
