using System.Diagnostics.CodeAnalysis;

namespace BB.Features.BlitzyFortune.Common
{
    /// <summary>
    /// Status strings for Blitzy Fortune.
    /// </summary>
    internal static class BlitzyFortuneStatuses
    {
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public const string ShowDailyBonus = "showDailyBonusCollectAnimation";
    }
}
