/*
 * Path lookups for a round's config and view by round id, plus the summary view's path.
 */
namespace BB.Features.FtueRound.Infrastructure {
    public interface IFtueRoundPathResolver {
        string ResolveRoundConfigPath(int roundId);
        string ResolveRoundViewPath(int roundId);
        string ResolveRoundSummaryViewPath();
    }
}
