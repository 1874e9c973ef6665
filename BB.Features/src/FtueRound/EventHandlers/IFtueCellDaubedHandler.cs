namespace BB.Features.FtueRound.EventHandlers
{
    /// <summary>
    /// A handler of a ready cell's daub; FtueReadyCellDaubedHandler runs all of them for each daub.
    /// </summary>
    public interface IFtueCellDaubedHandler : IFtueRoundEventHandler
    {
    }
}
