using BB.Features.CustomGlyph;

namespace BB.Features.PlayerTournament.Common.RewardGlyphText
{
    /// <summary>
    /// Glyph views for the tournament reward and reward keywords of tournament texts.
    /// </summary>
    internal interface ITournamentRewardGlyphViewProvider : ICustomGlyphViewProvider
    {
    }
}
