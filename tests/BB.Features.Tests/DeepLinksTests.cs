/*
 * Checks deep link handling from dispatch to action for a push link. The push link's ab_uri
 * argument wraps an open link, whose externalurl argument holds the page to show; each level is
 * escaped once. The first test dispatches the link before the container exists, into a storage
 * instance that is later registered. The handler resolved in the "Authenticated" scope finds the
 * link queued, processes it against a started root, and the host browser receives the inner
 * address. The collaborators of the other link kinds refuse any call, so taking a wrong path fails
 * the test. The second test builds the handler directly with only the external-url parser.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.DeepLinks.Common;
using BB.Features.DeepLinks.Composition;
using BB.Features.DeepLinks.ExternalUrl;
using BB.Features.DeepLinks.Incentives;
using BB.Features.DeepLinks.Incentives.Api;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.GameStates;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Features.Tests
{
    public class DeepLinksTests
    {
        /// <summary>The host's browser: remembers what it was asked to open.</summary>
        private class HostBrowser : BB.Environment.IBrowser
        {
            /// <summary>
            /// Addresses in the order they were opened.
            /// </summary>
            public readonly List<string> Opened = new List<string>();
            public void BrowseUri(string uri) => Opened.Add(uri);
        }


        /// <summary>
        /// A root controller whose lifecycle steps do nothing; it only serves as the controller
        /// handed to link processing.
        /// </summary>
        internal class Root : ControllerBase
        {
            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        /// <summary>Collaborators of the other link kinds; a link of this test must not reach them.</summary>
        private static void RegisterNotOnThisPath<T>(ContainerBuilder builder) where T : class =>
            builder.RegisterInstance(TournamentsTests.Answers.Refusing<T>());

        [Fact]
        public async Task Push_link_handed_to_the_dispatcher_is_parsed_and_its_external_url_opens_in_the_browser()
        {
            var storage = new DeepLinksStorage();
            // The dispatcher writes into this storage; the same instance is registered below, so
            // the handler in the scope reads what was dispatched here.
            var dispatcher = new DeepLinksDispatcher(storage);
            // The link arrives before the signed-in scope exists; the handler picks it up on creation.
            dispatcher.Dispatch("bingoblitz://push?ab_uri=" + Uri.EscapeDataString(
                "bingoblitz://open?externalurl=" + Uri.EscapeDataString("https://example.com/news?id=7")));

            var browser = new HostBrowser();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new DeepLinksModule().Load(builder);
                // As the game hands them on: its link storage, the host browser and the signed-in game state.
                builder.RegisterInstance(storage);
                builder.RegisterInstance<BB.Environment.IBrowser>(browser);
                // The test's game state manager, with one instance for each "Authenticated" scope.
                builder.Register<IGameStateManager, GameStateManager>().InstancePerMatchingLifetimeScope("Authenticated");
                // The scene links' converter (its GameLinksModule is still left out) and the other processors' parts.
                RegisterNotOnThisPath<IGameLinkActionConverter>(builder);
                RegisterNotOnThisPath<ILinkActionProcessor>(builder);
                RegisterNotOnThisPath<IIncentiveApi>(builder);
                RegisterNotOnThisPath<IIncentiveResultProcessor>(builder);
                RegisterNotOnThisPath<ISessionUpdateService>(builder);
                RegisterNotOnThisPath<INetworkExecutionStrategyBuilder>(builder);
                builder.Build();

                using (var authenticated = container.OpenScope("Authenticated"))
                {
                    var handler = authenticated.Resolve<IDeepLinksHandler>();
                    // A non-empty queue right after resolving shows the handler took the earlier
                    // link from storage when it was created.
                    Assert.False(handler.IsQueueEmpty);

                    var root = new Root();
                    root.Initialize();
                    root.Start();
                    // Processing must open the link and drain the queue; the asserts below check
                    // both.
                    await handler.ProcessLinksAsync(root);

                    // After both levels of escaping are undone, the browser receives exactly the
                    // inner address, once.
                    Assert.Equal(new[] { "https://example.com/news?id=7" }, browser.Opened);
                    Assert.True(handler.IsQueueEmpty);
                }
            }
        }

        [Fact]
        public void An_external_url_with_several_query_arguments_is_queued_whole()
        {
            var storage = new DeepLinksStorage();
            // The inner address's "&" is escaped with it, so it cannot split the outer links'
            // query arguments.
            new DeepLinksDispatcher(storage).Dispatch("bingoblitz://push?ab_uri=" + Uri.EscapeDataString(
                "bingoblitz://open?externalurl=" + Uri.EscapeDataString("https://example.com/news?id=7&page=2")));

            // No processors are given, so only parsing into the queue is exercised.
            var handler = new DeepLinksHandler(storage, new IDeepLinkParser[] { new ExternalUrlParser() }, new GameStateManager(), new IDeepLinkProcessor[0]);

            // Exactly one link is queued, and it must be an external-url link whose Url keeps both
            // query arguments.
            var link = Assert.IsType<ExternalUrlInfo>(Assert.Single(handler.DeepLinksQueue));
            Assert.Equal("https://example.com/news?id=7&page=2", link.Url);
        }
    }
}
