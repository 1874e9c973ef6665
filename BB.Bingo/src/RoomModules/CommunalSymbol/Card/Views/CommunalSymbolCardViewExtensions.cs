using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
    internal static class CommunalSymbolCardViewExtensions
    {
        /// <summary>
        /// The animator's form: a silent shift is one that is not animated.
        /// </summary>
        public static Task ShiftColumnAsync(this ICommunalSymbolCardView cardView,
            CommunalSymbolColumnEffectModel columnEffectModel, bool silentMode, CancellationToken token) =>
            cardView.ShiftColumnAsync(columnEffectModel, !silentMode, token);
    }
}
