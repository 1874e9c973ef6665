using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using Xunit;

namespace BB.Features.Tests
{
    public class PiggyTests
    {
        /// <summary>The server's piggy answers.</summary>
        private class Server : IPiggyApi
        {
            public GetPiggyDataResponseDto Answer;
            public int Asked;

            public Task<GetPiggyDataResponseDto> GetPiggyDataAsync()
            {
                Asked++;
                return Task.FromResult(Answer);
            }

            public Task SendTutorialImpressionAsync() => Task.CompletedTask;
            public Task<PiggyImpressionResponseDto> SendPurchaseImpressionAsync() => throw new NotSupportedException();
            public Task<PiggyImpressionResponseDto> SendCloseImpressionAsync() => throw new NotSupportedException();
        }

        private class Errors : IErrorHandler
        {
            public readonly List<int> Codes = new List<int>();
            public void Handle(ReportableError error) => Codes.Add(error.ErrorCode);
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token, string message) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
        }

        [Fact]
        public async Task The_piggy_state_the_popup_shows_comes_from_the_servers_answer()
        {
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(),
                new MemoryStream(Encoding.UTF8.GetBytes("piggy:\n  enabled: true\n")));
            var server = new Server
            {
                Answer = new GetPiggyDataResponseDto { piggyInfo = new PiggyDto { status = PiggyStatus.Active, credits_amount = 350, label = "x2", showPiggy = 1 } }
            };
            var errors = new Errors();
            var events = new PiggyEventsAggregator();
            var updates = new List<PiggyDataUpdateArgs>();
            events.DataUpdated.Subscribe(updates.Add);
            var service = new PiggyService(new PiggySettings(config), new PiggyConverter(null), null, null, null, null, events);
            var getData = new GetPiggyDataCommand(server, events,
                () => new NetworkExecutionStrategyBuilder(errors, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));

            Assert.False(service.IsAvailable);
            var result = await getData.ExecuteSilentAsync(CancellationToken.None);

            Assert.True(result.IsCompleted);
            Assert.Equal(1, server.Asked);
            Assert.True(service.IsAvailable);
            Assert.Equal(PiggyStatus.Active, service.Info.Status);
            Assert.Equal(350, service.Info.CreditsAmount);
            Assert.Equal("x2", service.Info.Label);
            Assert.True(service.Info.ShowInstruction);
            Assert.Same(service.Info, Assert.Single(updates).Info);

            // A locked piggy from the next answer is no longer offered.
            server.Answer = new GetPiggyDataResponseDto { piggyInfo = new PiggyDto { status = PiggyStatus.Locked, tutorialSeen = true } };
            await getData.ExecuteSilentAsync(CancellationToken.None);
            Assert.False(service.IsAvailable);
            Assert.Equal(0, service.Info.CreditsAmount);
            Assert.Empty(errors.Codes);
        }
    }
}
