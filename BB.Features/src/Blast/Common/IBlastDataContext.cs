/*
 * Read-only Blast state: whether a pick is available, whether eligibility mode is on, the game and
 * theme ids, and the save-up currency inherited from ISaveUpCurrencyProvider.
 */
using System.Diagnostics.CodeAnalysis;
using BB.Features.SaveUpGame.Common.Hud;

namespace BB.Features.Blast.Common
{
    public interface IBlastDataContext : ISaveUpCurrencyProvider
    {
        bool IsPickAvailable { get; }
        bool IsEligibilityMode { get; }
        int GameId { get; }
        
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        int ThemeId { get; }
        
    }
}
