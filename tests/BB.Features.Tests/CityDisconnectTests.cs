/*
 * Checks how ProcessRoundResultController reacts to round results and pending errors announced by
 * an IRoundResultEventProducer. Each test builds the controller over small in-test
 * implementations, calls Initialize and then Start, and drives it by raising the producer's
 * events. PendingResultReceived hands a round to the processing command. Changed makes the
 * controller act on the PendingError held in the shared DataHolder. The first test expects a
 * failed round not to block later ones, and the other two capture the message of the oops popup
 * shown for each already-processed error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.CityDisconnect;
using BB.Features.Communication.EndRound.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Views.Generic;
using Core;
using Monosyne;
using Xunit;

namespace BB.Features.Tests
{
    public class CityDisconnectTests
    {
        private class Producer : IRoundResultEventProducer
        {
            /// <summary>
            /// Both events start with an empty delegate, so raising them before anything subscribes
            /// does not throw a NullReferenceException.
            /// </summary>
            public event Action Changed = delegate { };
            public event Action<PendingResultModel> PendingResultReceived = delegate { };
            /// <summary>
            /// Raises the event synchronously with a model that carries only RoundId. Handlers run
            /// before Receive returns, so the test can assert right after the call.
            /// </summary>
            public void Receive(string roundId) => PendingResultReceived(new PendingResultModel { RoundId = roundId });
            public void Change() => Changed();
        }

        /// <summary>
        /// A plain property bag shared between test and controller. The test writes PendingError
        /// before raising Changed, and one test expects the controller to reset it.
        /// </summary>
        private class DataHolder : IRoundPendingDataHolder
        {
            public PendingError PendingError { get; set; }
            public PendingResultModel PendingResultModel { get; set; }
        }

        /// <summary>The first round's processing fails (for example its server call throws); later ones succeed.</summary>
        private class FirstFailsCommand : IProcessPendingRewardsCommand
        {
            /// <summary>
            /// The round ids in call order. The list's count also decides which call fails.
            /// </summary>
            public readonly List<string> Rounds = new List<string>();

            public Task ExecuteAsync(PendingResultModel pendingResult, ControllerBase controller, CancellationToken token)
            {
                Rounds.Add(pendingResult.RoundId);
                // Task.FromException returns a faulted task instead of throwing, so the failure
                // only shows when the controller awaits it. Tracing the test: r1 makes the count 1
                // and faults, and r2 makes the count 2 and completes.
                return Rounds.Count == 1 ? Task.FromException(new InvalidOperationException("process failed")) : Task.CompletedTask;
            }
        }

        private class Errors : IErrorHandler
        {
            /// <summary>
            /// Collects the ErrorCode of every error passed to Handle. Both popup overloads
            /// complete at once and record nothing.
            /// </summary>
            public readonly List<int> Codes = new List<int>();
            public void Handle(ReportableError error) => Codes.Add(error.ErrorCode);
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token) => Task.CompletedTask;
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token, string message) => Task.CompletedTask;
        }

        [Fact]
        public void A_pending_round_result_is_still_processed_after_the_previous_ones_processing_failed()
        {
            var producer = new Producer();
            var command = new FirstFailsCommand();
            var errors = new Errors();
            var controller = new ProcessRoundResultController(producer, command, new DataHolder(), errors, null);
            // Initialize comes before Start, the same order every test here follows.
            controller.Initialize();
            controller.Start();

            // The rounds are raised back to back. r1's processing fails, and the assertion below
            // expects r2 to reach the command anyway.
            producer.Receive("r1");
            producer.Receive("r2");

            Assert.Equal(new[] { "r1", "r2" }, command.Rounds);
            // Besides both rounds being processed, code 1056 must not be among the handled error
            // codes.
            Assert.DoesNotContain(1056, errors.Codes);
        }

        /// <summary>The popups shown: each oops popup's message.</summary>
        private static IShowPopupCommand Popups(List<string> messages)
        {
            // The popup starts as null and is captured by the closure. Once Answers.Of returns,
            // every With* call answers the final popup, so the controller's fluent chain keeps
            // working on one object.
            IOopsPopup popup = null;
            Func<object[], object> same = _ => popup;
            // WithConfiguration, WithButtonText and WithTitle return the popup unchanged.
            // WithMessage also appends its first argument to messages.
            popup = TournamentsTests.Answers.Of<IOopsPopup>(("WithConfiguration", same), ("WithButtonText", same), ("WithTitle", same),
                ("WithMessage", (Func<object[], object>)(args => { messages.Add((string)args[0]); return popup; })));
            // CreateAndShowPopupAsync calls its third argument as the setup action on the popup,
            // which routes the controller's message into messages. It then returns a completed
            // OperationResult<Unit>.
            return TournamentsTests.Answers.Of<IShowPopupCommand>(("CreateAndShowPopupAsync", (Func<object[], object>)(args =>
            {
                ((Action<IOopsPopup>)args[2])(popup);
                return Task.FromResult(new OperationResult<Unit>());
            })));
        }

        [Fact]
        public void A_claim_of_a_round_the_server_has_no_transaction_for_shows_that_the_refund_was_already_provided()
        {
            var producer = new Producer();
            var messages = new List<string>();
            var holder = new DataHolder();
            var controller = new ProcessRoundResultController(producer, new FirstFailsCommand(), holder, new Errors(), Popups(messages));
            controller.Initialize();
            controller.Start();

            // The error is set first and Changed is raised second. The controller reacts to
            // Changed, so it must find the error already in place.
            holder.PendingError = PendingError.BingoClaimAlreadyProcessed;
            producer.Change();

            Assert.Equal(new[] { "Your balance has been updated with refund for last round" }, messages);
            // After showing the popup, the controller is expected to clear the pending error back
            // to NoError.
            Assert.Equal(PendingError.NoError, holder.PendingError);
        }

        [Fact]
        public void A_disconnect_of_a_round_the_server_has_already_processed_shows_that_the_balance_was_updated()
        {
            var producer = new Producer();
            var messages = new List<string>();
            var holder = new DataHolder();
            var controller = new ProcessRoundResultController(producer, new FirstFailsCommand(), holder, new Errors(), Popups(messages));
            controller.Initialize();
            controller.Start();

            holder.PendingError = PendingError.BingoDisconnectAlreadyProcessed;
            producer.Change();

            Assert.Equal(new[] { "Thanks for playing! your Account Balance has been updated automatically following your last Bingo round." }, messages);
        }
    }
}
