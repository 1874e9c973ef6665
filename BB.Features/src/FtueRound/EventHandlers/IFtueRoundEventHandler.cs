using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    /// <summary>
    /// A handler of the tutorial round screen's events; the round controller receives all of them.
    /// </summary>
    public interface IFtueRoundEventHandler : IFtueTutorialEventHandler<IFtueRoundView>
    {
    }
}
