/*
 * Partial round summary content view whose time scale can be set with a float.
 */
using BB.Assets;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public interface IRoundSummaryPartialView : IContentView
    {
        void SetTimeScale(float timeScale);
    }
}
