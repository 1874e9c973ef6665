/*
 * Checks that ShowPopupCommand shows a popup inside a ViewContext, adding its content under the
 * view and pushing it onto the navigation stack. ShowPopupAsync ends with the popup's value when
 * the popup closes. When the stack cancels it, as back does, the result is not completed instead.
 * Both ways leave the view empty. Each wait is bounded by Timeout, so a hang fails the test
 * instead of blocking it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.UI.Snapshots;
using BB.Utils;
using EventStream;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;

namespace BB.Tests
{
    public class ShowPopupCommandTests
    {
        /// <summary>
        /// Bounds every wait below, so a popup that never shows or never closes fails the test
        /// instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private class TestGame : Game
        {
            public TestGame() : base(null)
            {
            }
        }

        private class AnswerPopup : Popup<int>
        {
            public AnswerPopup(Game game) : base(new ContainerNode(game) { Id = "answer" }, null)
            {
            }
        }

        [Fact]
        public async Task Popup_is_shown_in_the_view_context_until_it_closes_with_its_result_or_back()
        {
            var game = new TestGame();
            var view = new ContainerNode(game);
            var navigationStack = new NavigationStack();
            var snapshotManager = new SnapshotManager(null);
            var behaviorManager = new ShowingBehaviorManager((parent, child) =>
                new ShowingBehaviorBuilder(parent, child, new ShowingBehaviorPartsFactory(snapshotManager), snapshotManager));
            var eventStream = new EventStream.EventStream(null, null, new EventStreamSettings(), null);
            var viewContext = new ViewContext(view, navigationStack, new ThreadGuard(new CurrentThreadEnvironment()),
                eventStream, behaviorManager);
            var command = new ShowPopupCommand(null, null);

            var popup = new AnswerPopup(game);
            var shown = command.ShowPopupAsync(popup, viewContext, CancellationToken.None, ShowingBehaviors.Null);
            // Shown-ness is awaited before asserting, because ShowPopupAsync returns while showing
            // is still in progress.
            await popup.WaitUntilShowedAsync().WaitAsync(Timeout);
            Assert.Contains(popup.Content, view.Descendants());
            Assert.Same(popup, navigationStack.Last());

            // Closing with 7 ends ShowPopupAsync with a completed result of 7, removes the content
            // and pops the stack.
            popup.DoClose(7);
            var result = await shown.WaitAsync(Timeout);
            Assert.True(result.IsCompleted);
            Assert.Equal(7, result.Result);
            Assert.Empty(view.Children);
            Assert.Null(navigationStack.Last());

            var declined = new AnswerPopup(game);
            var backed = command.ShowPopupAsync(declined, viewContext, CancellationToken.None, ShowingBehaviors.Null);
            await declined.WaitUntilShowedAsync().WaitAsync(Timeout);
            // CancelLast acts as back: it reports true here, and the popup's task ends with
            // IsCompleted false.
            Assert.True(navigationStack.CancelLast());
            Assert.False((await backed.WaitAsync(Timeout)).IsCompleted);
            Assert.Empty(view.Children);
        }
    }
}
