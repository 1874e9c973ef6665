/*
 * Tests two parts of the featured system, with their collaborators answered per method.
 * FeatureProcessor is given two popups for a started lobby controller. Its popup processor records
 * each shown id and keeps the popup open on a shared TaskCompletionSource, so the test can stop
 * the lobby mid-show and only then release the popup. FeatureExpirationObserver gets a delay that
 * the test completes by hand, and it must report both features, including the one whose end passed
 * while the earlier wait was still pending.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Analytics;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using Ioc;
using Ioc.Autofac;
using Monosyne.Scene.V3;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class FeaturedSystemTests
    {
        /// <summary>
        /// Popup feature with the given id and an empty rendering model; these go to the
        /// IFeaturePopupProcessor, which records their ids.
        /// </summary>
        private static FeatureModel Popup(ulong id) => new FeatureModel { Id = id, Type = FeatureType.Popup, RenderingModel = new RenderingModel() };

        /// <summary>
        /// The featured system shows the server's popups one after another under the lobby that asked for them;
        /// when the lobby stops while a popup shows, the processing ends and the next popup is not shown.
        /// </summary>
        [Fact]
        public async Task A_lobby_that_stops_while_a_featured_popup_shows_ends_the_processing_and_the_next_popup_is_not_shown()
        {
            var shown = new List<ulong>();
            var showing = new TaskCompletionSource<ProcessFeatureResult>();
            // args[1] is the feature being shown; every call returns the same pending task, so the
            // first popup stays open until the test sets its result.
            var popups = Answers.Of<IFeaturePopupProcessor>(("ProcessAsync", (Func<object[], object>) (args =>
            {
                shown.Add(((FeatureModel) args[1]).Id);
                return showing.Task;
            })));
            var processor = new FeatureProcessor(Answers.Of<IFeaturedSystemRepository>(), Answers.Of<IFeatureDeepLinkProcessor>(), popups,
                Answers.Of<IFeaturedSystemSettings>(), Answers.Of<IFeaturedSystemDiagnosticAnalytics>(), Answers.Of<IFeaturedSystemDiagnosticSettings>());
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Build();
                var game = new AgeGateTests.TestGame();
                game.Initialize();
                var lobby = container.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(new ContainerNode(game)).Build();
                lobby.Start();

                // Processing reaches the first popup before this call returns, since the next
                // assertion already sees id 1 without awaiting.
                var processing = processor.EnqueueFeaturesAndProcessAsync(lobby, new[] { Popup(1), Popup(2) }, checkFeaturesInRepository: false);
                Assert.Equal(new ulong[] { 1 }, shown);

                lobby.Stop();
                // The processing must finish within five seconds with false while the first
                // popup's task is still pending, so the lobby's stop alone ends it.
                Assert.False(await processing.WaitAsync(TimeSpan.FromSeconds(5)));
                // Completing the first popup afterwards must not start the second one.
                showing.SetResult(ProcessFeatureResult.Succeed);
                Assert.Equal(new ulong[] { 1 }, shown);
            }
        }

        [Fact]
        public async Task A_feature_whose_end_passes_while_the_timer_waits_for_an_earlier_one_still_expires()
        {
            // Every DelayAsync call gets this one task, so no timer wait ends until the test
            // completes it.
            var delay = new TaskCompletionSource<bool>();
            var expired = new List<ulong>();
            var observer = new FeatureExpirationObserver(Answers.Of<IFeaturedSystemRepository>(),
                Answers.Of<BB.Features.Utils.ITaskService>(("DelayAsync", delay.Task)));
            observer.FeatureExpired += f => expired.Add(f.Id);
            // Ends 500 and 700 ms ahead; after the one-second sleep below, both have passed while
            // the timer is still waiting.
            observer.AddFeature(new FeatureModel { Id = 1, End = Time.Now.AddMilliseconds(500) });
            observer.AddFeature(new FeatureModel { Id = 2, End = Time.Now.AddMilliseconds(700) });

            await Task.Delay(1000);
            delay.SetResult(true);
            // Polls for up to about half a second in 10 ms steps, stopping as soon as both
            // expirations are reported.
            for (var i = 0; i < 50 && expired.Count < 2; i++)
                await Task.Delay(10);

            // Expirations come in end-time order: feature 1, then feature 2.
            Assert.Equal(new ulong[] { 1, 2 }, expired);
        }
    }
}
