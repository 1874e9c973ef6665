using lornerex.App;
using lornerex.NorvaBex.Core.Services;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// The card reader service (bbgCards) as the program runs it: it polls PC/SC every second and,
/// on a system without readers (the PC/SC stand-in), lists no reader and no company card, logs
/// no poll error and stops when cancelled.
/// </summary>
public class CardReaderServiceTests
{
    [Fact]
    public async Task PollingWithoutReaders_ReportsNoReaderAndStopsOnCancel()
    {
        var cards = new bbgCards();
        var errors = new List<string>();
        var log = new bbAppLogListener("card-reader-test");
        log.OnNewMessageEvent_NotSynchronizedThread += message =>
        {
            if (message.MessageType == bbAppLogMessage.enType.error && message.Source.IsSameSource(new bbAppLogMessageSource(cards.Progress)))
                lock (errors) errors.Add(message.Message);
        };

        cards.Run();
        await Task.Delay(2500);

        Assert.True(cards.IsRunning);
        Assert.Empty(cards.GetReaders());
        Assert.Empty(cards.GetConnectedReaders());
        Assert.Null(cards.GetFirstCompanyCardReaderName());

        cards.Cancel();
        Assert.Same(cards.WaitAsync(), await Task.WhenAny(cards.WaitAsync(), Task.Delay(5000)));
        Assert.True(cards.IsTerminated);
        lock (errors) Assert.Empty(errors);
    }
}
