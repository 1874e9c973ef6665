/*
 * Drives the invite-friends tabs controller for a guest player through the real
 * InviteFriendsModule composition. It then checks three things: what the popup was told to show,
 * which channel the invite link was requested for, and what text reached the share sheet.
 * FriendsPopup records its layout calls in Shown and raises OthersClicked as soon as it is shown.
 * After that the link tracker is asked for a link, and the title, subject and text go to
 * ShareSheet, which records the message and closes the popup with InviteSent. That close completes
 * the controller task, which TickUntil waits for by advancing game frames. The configuration comes
 * from an in-memory YAML document, so the strings asserted at the end are the ones written there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Bsn;
using BB.Features.Bsn.Shared.Views;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.InGameNotifications;
using BB.Features.InviteFriends;
using BB.Features.InviteFriends.Views;
using BB.Features.LinkTrackerService;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.TextCommunicator;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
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
    public class InviteFriendsTests
    {
        /// <summary>The friends popup as the player uses it: once shown they share the invite with other apps.</summary>
        private class FriendsPopup : Popup<InviteFriendsPopupResult>, IInviteFriendsPopup
        {
            /// <summary>
            /// Every logging layout call the controller makes, in call order. The final assertion
            /// compares it with an exact list, so an extra, missing or reordered call fails the
            /// test.
            /// </summary>
            public readonly List<string> Shown = new List<string>();

            public FriendsPopup(Game game) : base(new ContainerNode(game), null)
            {
                FramePulse = game.FramePulse;
                InfoTooltipPlaceholder = new ContainerNode(game);
                // ExecuteSynchronously raises OthersClicked on the thread that completes the show,
                // so the click follows the popup appearing with no extra frame. If no handler is
                // attached yet, the null-conditional skips the raise.
                WaitUntilShowedAsync().ContinueWith(_ => OthersClicked?.Invoke(), TaskContinuationOptions.ExecuteSynchronously);
            }

            /// <summary>
            /// Of these events only OthersClicked is ever raised. The tab, search, invite and
            /// friendship events are never fired in this scenario.
            /// </summary>
            public event Action<InvitePopupTab> TabChanged;
            public event Action<string> SearchTextChanged;
            public event Action<bool> SelectAllStateChanged;
            public event Action InviteClicked;
            public event Action OthersClicked;
            public event Action SearchClicked;
            public event Action ProfileButtonClicked;
            public event Action AddFriendButtonClicked;
            public event Action UnfriendButtonClicked;
            public event Action AcceptFriendshipButtonClicked;
            public event Action SearchInfoButtonClicked;
            public event Action Appeared;
            public event Action SearchSendInviteButtonClicked;
            /// <summary>
            /// Setter only: each assignment is logged as "tab " plus the enum name, so the
            /// requested tab appears as "tab InviteFriendsTab".
            /// </summary>
            public InvitePopupTab ActiveInvitePopupTab { set => Shown.Add("tab " + value); }
            public IFramePulse FramePulse { get; }
            public ContainerNode InfoTooltipPlaceholder { get; }
            public IBsnCopyInviteLinkAnimationComponent InviteLinkComponent => Answers.Of<IBsnCopyInviteLinkAnimationComponent>();
            public void UpdateData(IList<FriendViewModel> friends, int count) { }
            /// <summary>
            /// Loading is shown for as long as the returned object is not disposed; the object
            /// comes from the age gate tests.
            /// </summary>
            public IDisposable ShowLoading(bool hideFriends) => new AgeGateTests.NoOverlay();
            public void SetSelectAll(bool isSelect) { }
            public void SetSelectedFriendsText(int selected, int total) { }
            public void SetCreditsText(string credits) { }
            public void SetSendButtonState(int selected) { }
            public void EnableSelectWidgets() { }
            public void DisableSelectWidgets() { }
            /// <summary>
            /// Only the invite-button, tab-disabling, guest-layout and web-layout methods write to
            /// Shown. All the other view methods accept their arguments and do nothing.
            /// </summary>
            public void ShowInviteButton() => Shown.Add("invite button");
            public void ShowInviteAndOthersButtons() => Shown.Add("invite and others buttons");
            public void ShowFriendsTable() { }
            public void ShowSearchTable() { }
            public void SetUserNotFound() { }
            public void SetUserFoundHimself() { }
            public void SetUserFound(FriendsCenterUserModel model, bool canUnfriend, bool withSocialIcon) { }
            public void DisableSearchTab() => Shown.Add("search tab disabled");
            public string GetSearchTabText() => string.Empty;
            public void SetCreditsAmountOnInviteTab(InviteRewardInfo rewardInfo) { }
            public void HideRallyTab(bool useShortTitle) => Shown.Add("rally tab hidden");
            public void ShowGuestLayout() => Shown.Add("guest layout");
            public void ShowWebLayout() => Shown.Add("web layout");
            public void SetNoneFriendLayout() { }
            public void SetPendingInvitationLayout() { }
            public void SetInvitationSentLayout() { }
            public void SetFriendLayout(bool canUnfriend) { }
            public void SetIdSearch(string id) { }
        }

        /// <summary>The device's share sheet; the player sends the text and closes the popup.</summary>
        private class ShareSheet : ITextCommunicator
        {
            /// <summary>
            /// Assigned after construction because the popup and the share sheet are built
            /// separately. It must be set before sharing starts, or SendOthers throws
            /// NullReferenceException on the close.
            /// </summary>
            public FriendsPopup Popup;
            public readonly List<string> Sent = new List<string>();

            /// <summary>
            /// Joins title, subject and text with "|" so one string carries all three. Closing with
            /// InviteSent right after recording is what ends the popup and lets the controller task
            /// complete.
            /// </summary>
            public void SendOthers(string title, string subject, string text)
            {
                Sent.Add($"{title}|{subject}|{text}");
                Popup.DoClose(InviteFriendsPopupResult.InviteSent);
            }
        }

        [Fact]
        public async Task A_guest_sees_the_invite_tab_without_rally_or_search_and_shares_the_invite_link()
        {
            var game = new AgeGateTests.TestGame();
            // The YAML sets the invites section (title, subject, text, enabled), a gift-center
            // select limit of 50, and the link tracker's flag and default link. The shared text
            // asserted later uses the invites text, not the default link.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                "invites:\n  popup_title: Invite\n  subject: Play with me\n  text: Join me\n  enabled: true\n" +
                "gift_center:\n  select_limit: 50\n" +
                "link_tracker:\n  enabled: true\n  default_invite_friends_link: https://bb.example/default\n")));
            var popup = new FriendsPopup(game);
            var share = new ShareSheet { Popup = popup };
            // Collects the channel argument of every link request, so the test can assert there
            // was exactly one request and that it was for Other.
            var asked = new List<InviteChannelType>();
            // The link tracker's answer to the invite link request.
            var links = Answers.Of<ILinkTrackerService>(("GetInviteFriendsLinkAsync", (Func<object[], object>)(args =>
            {
                asked.Add((InviteChannelType)args[0]);
                return Task.FromResult("https://bb.example/i/42");
            })));

            // The container is disposed before the final assertions run, so anything those
            // assertions read must not be owned by it.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new BB.Features.InviteFriends.Composition.InviteFriendsModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance(links);
                // ExternallyOwned keeps the container from disposing the popup when the using
                // block ends, since popup.Shown is read afterwards.
                builder.RegisterInstance<IInviteFriendsPopup>(popup).ExternallyOwned();
                builder.RegisterInstance<ITextCommunicator>(share);
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(new GameSession());
                builder.Register<InviteSettings>();
                // A guest (not a Facebook session) whose friend relations feature is off.
                builder.RegisterInstance(new AuthenticatedSession(Platform.Buffalo, false, default, default, false, false, false, false, false, false, false, false));
                // Relations inactive belongs with the "search tab disabled" entry expected in
                // popup.Shown.
                builder.RegisterInstance(Answers.Of<IBingoSocialNetworkSettings>(("IsRelationsFeatureActive", false), ("IsFacebookFeaturesDisabled", false)));
                builder.RegisterInstance(Answers.Of<IFeaturedTriggeringSystem>());
                builder.RegisterInstance(Answers.Of<IGameInstrumentationFacade>());
                builder.RegisterInstance(Answers.Of<IBingoSocialRelationsAnalytics>());
                builder.RegisterInstance(Answers.Of<ISendFriendRequestFacade>());
                builder.RegisterInstance(Answers.Of<IInGameNotificationsFacade>());
                builder.RegisterInstance(Answers.Of<ICheckSocialNetworkPermissionCommand>());
                // A new strategy builder is made on each call, with null collaborators and an
                // empty list of error converters.
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                // Build must follow every registration; nothing can be resolved before it.
                builder.Build();

                // The game is initialised before the canvas node is created and added as a
                // component.
                game.Initialize();
                var canvas = new ContainerNode(game);
                game.AddComponent(canvas);
                // The view context ties together the canvas, a fresh navigation stack, a thread
                // guard for the current thread, an event stream with null parts, and the
                // showing-behaviour manager from this container.
                var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                    new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                    container.Resolve<IShowingBehaviorManager>());
                // The root controller from the age gate tests gives the invite controller a parent
                // to be added to.
                var root = container.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                root.Start();
                // Opened from "side_menu" on the invite tab. The Unit result means only completion
                // is checked.
                var running = container.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<InviteFriendsTabsController, InviteFriendsTabsController.Parameters, Unit>(
                    root, new InviteFriendsTabsController.Parameters("side_menu", InvitePopupTab.InviteFriendsTab), viewContext: viewContext);
                // Without ticking, the popup would never be shown, OthersClicked would never fire,
                // and the task would never complete.
                await AgeGateTests.TickUntil(game, () => running.IsCompleted);

                Assert.True(running.IsCompleted);
                // Both the task and the controller's own result must report completion.
                Assert.True((await running).IsCompleted);
            }

            Assert.Equal(new[] { "tab InviteFriendsTab", "search tab disabled", "rally tab hidden", "guest layout" }, popup.Shown);
            Assert.Equal(new[] { InviteChannelType.Other }, asked);
            // The shared text is the configured text, a space, then the tracked link returned for
            // the Other channel.
            Assert.Equal(new[] { "Invite|Play with me|Join me https://bb.example/i/42" }, share.Sent);
        }
    }
}
