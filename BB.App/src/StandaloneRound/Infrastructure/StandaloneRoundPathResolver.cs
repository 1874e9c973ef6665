/*
 * Builds asset paths for standalone FTUE rounds, choosing between the segment_1 and segment_2
 * folders from the segment the FTUE info facade reports on each call. Segment2 selects segment_2,
 * and any other segment value falls back to segment_1. Config and view paths embed the round id,
 * while the summary path is shared by every round of a segment.
 */
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.Models;
using BB.Features.FtueRound.Infrastructure;

namespace BB.App.StandaloneRound.Infrastructure;

internal class StandaloneRoundPathResolver : IFtueRoundPathResolver
{
    private readonly IFtueInfoFacade _ftueInfoFacade;

    public StandaloneRoundPathResolver(IFtueInfoFacade ftueInfoFacade)
    {
        _ftueInfoFacade = ftueInfoFacade;
    }

    public string ResolveRoundConfigPath(int roundId)
    {
        const string segment1Prefix = "builtin/features/ftue/standalone/segment_1/rounds_configs";
        const string segment2Prefix = "builtin/features/ftue/standalone/segment_2/rounds_configs";

        var prefix = _ftueInfoFacade.Segment == FtueSegment.Segment2 ? segment2Prefix : segment1Prefix;

        // For example, round 3 in Segment2 gives
        // builtin/features/ftue/standalone/segment_2/rounds_configs/round3_config.json.
        return $"{prefix}/round{roundId}_config.json";
    }

    public string ResolveRoundViewPath(int roundId)
    {
        const string segment1Prefix = "builtin/features/ftue/standalone/segment_1/rounds";
        const string segment2Prefix = "builtin/features/ftue/standalone/segment_2/rounds";

        var prefix = _ftueInfoFacade.Segment == FtueSegment.Segment2 ? segment2Prefix : segment1Prefix;

        return $"{prefix}/round{roundId}#@.object";
    }

    public string ResolveRoundSummaryViewPath()
    {
        const string segment1Prefix = "builtin/features/ftue/standalone/segment_1/rounds_summaries";
        const string segment2Prefix = "builtin/features/ftue/standalone/segment_2/rounds_summaries";

        var prefix = _ftueInfoFacade.Segment == FtueSegment.Segment2 ? segment2Prefix : segment1Prefix;

        return $"{prefix}/round_summary.object";
    }
}
