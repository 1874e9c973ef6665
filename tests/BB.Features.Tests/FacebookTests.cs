/*
 * Holds two tests. The first registers FacebookSocialNetwork, its event listener controller and
 * LimitedFacebookProxy in Autofac, over an ILimitedFacebook where nobody is signed in. It starts
 * the listener under a root controller and expects a login to fail as unauthorized without a
 * notice, while a refused invite triggers the limited-invite notice only while the listener runs.
 * The second builds a sync-friend cell's scene node by node and checks that binding the same
 * friend twice shows the second selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.Bsn.SyncFbFriends.Views;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.SocialNetwork;
using BB.Features.SocialNetwork.Facebook;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Models;
using BB.SocialNetwork;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using EventStream;
using Facebook.Common;
using Facebook.Common.Exceptions;
using Facebook.Common.Model;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class FacebookTests
    {
        private class TestGame : Game
        {
            /// <summary>
            /// The base takes null. The game view is set to a 1920 by 1080 display mode.
            /// </summary>
            public TestGame() : base(null)
            {
                GameView = new PlatformGameView(new DisplayMode(1920, 1080));
            }
        }

        /// <summary>The Facebook SDK stand-in in limited login mode: nobody is signed in, so a login fails.</summary>
        private class NobodySignedIn : ILimitedFacebook
        {
            public string Api => "v0";
            /// <summary>
            /// Both Authenticate and GetMe fail with FacebookUnauthorizedCallException. The test
            /// expects the login to surface this as SocialErrorType.UserUnauthorized.
            /// </summary>
            public Task<FacebookUser> Authenticate(string[] permissions) => Task.FromException<FacebookUser>(new FacebookUnauthorizedCallException("nobody signed in"));
            public void UpdateDataProcessingOptions(DataProcessingOptions options) { }
            public Task Logout() => Task.CompletedTask;
            public Task<FacebookUser> GetMe() => Task.FromException<FacebookUser>(new FacebookUnauthorizedCallException("nobody signed in"));
            public event Func<Task> DialogOpened { add { } remove { } }
            public event Func<Task> DialogClosed { add { } remove { } }
            public string GetAuthenticatedUserPictureUri(string userId, int width, int height) => "";
        }

        /// <summary>The lobby's featured system as the listener hands it the notices to show.</summary>
        private class Notices : IRequestableFeaturesTriggeringSystem
        {
            /// <summary>
            /// Records each requested trigger in order. Every request completes at once with
            /// OperationResult.Completed.
            /// </summary>
            public readonly List<EventTrigger> Triggered = new List<EventTrigger>();

            public Task<IOperationResult> TriggerSingleFeatureAsync(RequestableFeaturesParams parameters, ControllerBase controller, IViewContext viewContext, CancellationToken token)
            {
                Triggered.Add(parameters.Trigger);
                return Task.FromResult<IOperationResult>(OperationResult.Completed);
            }
        }

        private class Invite : ISocialMessage
        {
            public string Title => "title";
            public string Message => "message";
            public string Data => null;
        }

        /// <summary>
        /// A parent controller whose lifecycle hooks do nothing. The listener is added under it.
        /// </summary>
        private class Root : ControllerBase
        {
            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        [Fact]
        public async Task Limited_facebook_login_fails_and_a_refused_invite_shows_the_limited_notice_while_the_listener_runs()
        {
            var game = new TestGame();
            // The Facebook settings, given to the container as IDynamicConfig: permission fallback
            // is off, with permission lists for standard, alternative and limited login.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                "facebook:\n  permissions_fallback_enabled: false\n  permissions_standard: [public_profile, email]\n  permissions_alternative: [public_profile]\n  limited_login:\n    permissions_limited: [public_profile]\n")));
            var notices = new Notices();

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // What SocialNetworkModule registers for the social network and the listener.
                builder.Register<BB.Features.SocialNetwork.FacebookLoginPermissionsStrategy>();
                builder.Register<ISocialNetwork, FacebookSocialNetwork>().SingleInstance();
                builder.RegisterController<FacebookEventListenerController>();
                // A single aggregator is shared by every component that resolves it from this
                // container.
                builder.Register<FacebookEventAggregator>().SingleInstance();
                // The host's limited login: the proxy over the SDK stand-in.
                builder.Register<IFacebook, LimitedFacebookProxy>().SingleInstance();
                builder.RegisterInstance<ILimitedFacebook>(new NobodySignedIn());
                builder.RegisterInstance(new OpenGraphSettings("og"));
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance<IRequestableFeaturesTriggeringSystem>(notices);
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Build();

                // The game is initialized before the canvas is created and added to it as a
                // component.
                game.Initialize();
                var canvas = new ContainerNode(game);
                game.AddComponent(canvas);
                // The view context is built over the canvas, with a thread guard on the current
                // thread, an EventStream built with null dependencies, and a showing-behavior
                // manager whose factory returns null.
                var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                    new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                    new ShowingBehaviorManager((c, v) => null));
                var factory = container.Resolve<IControllerFactory>();
                // The root is built and started first, so the listener is added under a running
                // parent.
                var root = factory.CreateEx<Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                root.Start();
                var listener = factory.CreateEx<FacebookEventListenerController>().WithCanvas(canvas).WithContext(viewContext).Build();
                root.AddController(listener);
                listener.Start();

                var socialNetwork = container.Resolve<ISocialNetwork>();
                // A failed login yields UserUnauthorized and must not trigger any notice.
                var login = await Assert.ThrowsAsync<SocialNetworkException>(() => socialNetwork.AuthenticateAsync());
                Assert.Equal(SocialErrorType.UserUnauthorized, login.ErrorType);
                Assert.Empty(notices.Triggered);

                // An invite in limited mode throws NonSupportedInLimitedMode and triggers exactly
                // one FacebookLimitedInviteNotification.
                var invite = await Assert.ThrowsAsync<SocialNetworkException>(() => socialNetwork.InviteNonPlayingFriendsAsync(new Invite()));
                Assert.Equal(SocialErrorType.NonSupportedInLimitedMode, invite.ErrorType);
                Assert.Equal(new[] { EventTrigger.FacebookLimitedInviteNotification }, notices.Triggered);

                // After the listener stops, the invite still throws, but the trigger count stays
                // at one, so the notice depends on the running listener.
                listener.Stop();
                await Assert.ThrowsAsync<SocialNetworkException>(() => socialNetwork.InviteNonPlayingFriendsAsync(new Invite()));
                Assert.Single(notices.Triggered);
            }
        }

        [Fact]
        public void A_sync_friend_cell_bound_again_to_the_same_friend_shows_the_new_selection()
        {
            var game = new TestGame();
            // The cell's scene (not part of the game's code), as its view reads it.
            var scene = new ContainerNode(game);
            scene.AddChild(new ContainerNode(game) { Id = "avatar_placeholder" });
            var check = new CheckBoxNode(game) { Id = "check" };
            scene.AddChild(check);
            scene.AddChild(new TextRendererNode(game) { Id = "txt_name" });
            var mark = new ControlNode(game) { Id = "mark" };
            scene.AddChild(mark);
            // The mark gets "static" and "hidden" states, so the view can switch between them.
            mark.StateMachine.AddState(new ExclusiveState("static"));
            mark.StateMachine.AddState(new ExclusiveState("hidden"));
            // The avatar view factory's Create answers with an avatar view whose Content is a
            // fresh node. The other factories give default answers.
            var cell = new NewFriendsCenterSyncFbFriendTemplateView(scene, null,
                TournamentsTests.Answers.Of<IUserAvatarViewFactory>(("Create", TournamentsTests.Answers.Of<IUserAvatarView>(("Content", new ContainerNode(game))))),
                TournamentsTests.Answers.Of<IUserAvatarViewModelFactory>(), TournamentsTests.Answers.Of<ICommonSounds>());
            var ann = new UserProfileModel { UserId = "8", UserName = "Ann" };

            // Both bindings use user id "8" and the same profile, first selected and then not. The
            // view must not skip the second binding as unchanged.
            cell.SetData(new FriendToSyncViewModel(new SyncUserModel("8", ann, true, 0, 5), true));
            cell.SetData(new FriendToSyncViewModel(new SyncUserModel("8", ann, true, 0, 5), false));

            // After the second binding the check box is unchecked and the mark's "hidden" state is
            // active.
            Assert.False(check.Checked);
            Assert.True(mark.StateMachine.FindStateById("hidden").IsActive);
        }
    }
}
