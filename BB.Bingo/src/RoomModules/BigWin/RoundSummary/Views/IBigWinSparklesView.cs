/*
 * Sparkles effect view with a single awaitable animation call.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    interface IBigWinSparklesView : IContentView
    {
        Task AnimateAsync();
    }
}
