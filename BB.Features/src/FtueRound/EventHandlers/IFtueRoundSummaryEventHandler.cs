using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    /// <summary>
    /// A handler of the tutorial summary screen's events; the summary controller receives all of them.
    /// </summary>
    public interface IFtueRoundSummaryEventHandler : IFtueTutorialEventHandler<IFtueRoundSummaryView>
    {
    }
}
