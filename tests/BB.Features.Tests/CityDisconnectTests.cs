/*
 * Checks that the round-result controller goes on handling pending round results after processing
 * one of them has failed. The stub producer raises its pending-result event for a given round id.
 * The command records every round it is handed and faults only on the first. The error handler
 * records the codes it is asked to handle. The controller is initialized and started before any
 * event is raised, so it is running when each result arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CityDisconnect;
using BB.Features.Communication.EndRound.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Xunit;

namespace BB.Features.Tests
{
    public class CityDisconnectTests
    {
        private class Producer : IRoundResultEventProducer
        {
            /// <summary>
            /// Both events start with an empty delegate, so raising them with no subscriber never
            /// throws.
            /// </summary>
            public event Action Changed = delegate { };
            public event Action<PendingResultModel> PendingResultReceived = delegate { };
            /// <summary>
            /// Raises the event synchronously, so every subscriber has run before Receive returns
            /// and the test can assert right after.
            /// </summary>
            public void Receive(string roundId) => PendingResultReceived(new PendingResultModel { RoundId = roundId });
        }

        private class DataHolder : IRoundPendingDataHolder
        {
            public PendingError PendingError { get; set; }
            public PendingResultModel PendingResultModel { get; set; }
        }

        /// <summary>The first round's processing fails (for example its server call throws); later ones succeed.</summary>
        private class FirstFailsCommand : IProcessPendingRewardsCommand
        {
            /// <summary>
            /// Round ids in the order the command was called.
            /// </summary>
            public readonly List<string> Rounds = new List<string>();

            public Task ExecuteAsync(PendingResultModel pendingResult, ControllerBase controller, CancellationToken token)
            {
                Rounds.Add(pendingResult.RoundId);
                // The first call sees Count 1 and returns a faulted task; every later call returns
                // a completed one. With "r1" then "r2", "r1" fails and "r2" succeeds.
                return Rounds.Count == 1 ? Task.FromException(new InvalidOperationException("process failed")) : Task.CompletedTask;
            }
        }

        private class Errors : IErrorHandler
        {
            /// <summary>
            /// Codes in the order Handle was called; the popup overloads never add to it.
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
            controller.Initialize();
            controller.Start();

            producer.Receive("r1");
            producer.Receive("r2");

            // Both rounds must reach the command, in order: the second pending result is processed
            // even though the first one's task faulted.
            Assert.Equal(new[] { "r1", "r2" }, command.Rounds);
            // Code 1056 must not be among the handled codes after the failure and the later
            // success.
            Assert.DoesNotContain(1056, errors.Codes);
        }
    }
}
