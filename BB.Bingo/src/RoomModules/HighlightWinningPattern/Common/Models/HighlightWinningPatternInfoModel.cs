using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models
{
    /// <summary>
    /// Module settings built from the server config. Only the highlight timing config is held.
    /// </summary>
    internal class HighlightWinningPatternInfoModel
    {
        [NotNull]
        public readonly HighlightWinningPatternsConfigModel Config;

        public HighlightWinningPatternInfoModel(HighlightWinningPatternsConfigModel config)
        {
            Config = config;
        }
    }
}
