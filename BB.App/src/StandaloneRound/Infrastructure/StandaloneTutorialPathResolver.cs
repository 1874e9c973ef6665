/*
 * Builds asset paths for the standalone tutorial rounds and the map intro by joining a fixed
 * bundle folder and an object name with CombinePath. The round view and map intro view paths read
 * the current skin from the injected info facade on every call, so BingoSongsTown gets its own
 * object names. The config, summary and credit paths never depend on the skin.
 */
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.Models;
using BB.Features.FtueRound.Infrastructure;

namespace BB.App.StandaloneRound.Infrastructure;

internal class StandaloneTutorialPathResolver : IFtueRoundPathResolver, StandaloneTutorial.Infrastructure.IStandaloneLobbyPathResolver
{
    private readonly IFtueInfoFacade _infoFacade;

    /// <inheritdoc />
    public StandaloneTutorialPathResolver(IFtueInfoFacade infoFacade)
    {
        _infoFacade = infoFacade;
    }

    /// <inheritdoc />
    public string ResolveRoundConfigPath(int roundId)
    {
        // For roundId 3 this yields
        // "builtin/features/ftue/standalone/rounds_configs/round3_config.json".
        return CombinePath("builtin/features/ftue/standalone/rounds_configs", string.Format("round{0}_config.json", roundId));
    }

    /// <inheritdoc />
    public string ResolveRoundViewPath(int roundId)
    {
        // The skin is read on each call rather than cached, so the chosen object name follows the
        // facade's value at the time of the call.
        var objectName = _infoFacade.Skin == FtueSkin.BingoSongsTown
            ? string.Format("round{0}_bingo_song#@.object", roundId)
            : string.Format("round{0}#@.object", roundId);
        return CombinePath("builtin/features/ftue/standalone/rounds", objectName);
    }

    /// <inheritdoc />
    public string ResolveRoundSummaryViewPath()
    {
        return CombinePath("builtin/features/ftue/standalone/rounds_summaries", "round_summary.object");
    }

    /// <inheritdoc />
    public string ResolveMapIntroConfigPath()
    {
        return CombinePath("builtin/features/ftue/standalone/map_intro", "config.json");
    }

    /// <inheritdoc />
    public string ResolveMapIntroViewPath()
    {
        var objectName = _infoFacade.Skin == FtueSkin.BingoSongsTown
            ? "scene_bingo_song.object"
            : "scene.object";
        return CombinePath("builtin/features/ftue/standalone/map_intro", objectName);
    }

    /// <inheritdoc />
    public string ResolveMapIntroCreditPath()
    {
        return CombinePath("builtin/features/ftue/standalone/map_intro", "credit.object");
    }

    /// <summary>
    /// Joins with a single slash and does no normalization, so a trailing slash in bundleId would
    /// produce a double slash.
    /// </summary>
    private static string CombinePath(string bundleId, string objectName)
    {
        return $"{bundleId}/{objectName}";
    }
}
