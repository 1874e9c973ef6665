/*
 * A tournament buy button view whose text can be refreshed.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentBuyButton : IContentView, IDisposableOwner
    {
        void UpdateText();
    }
}
