/*
 * Opponent form of the square dauber. It loads the default opponent dauber view for the event
 * theme, finds the card square whose index matches the model, and gives it the modifier's text
 * style and the dauber view. If loading was cancelled or the token has fired, a completed result
 * is disposed and nothing is shown.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Cards.Animators
{
    internal class OpponentPvpSquaresDauber : PvpSquaresDauberBase,
        IOpponentPvpSquaresDauber
    {
        public OpponentPvpSquaresDauber(IPvpDataContext context, IPvpDauberViewsFactory dauberViewsFactory) : base(
            context, dauberViewsFactory)
        {
        }

        protected override async Task StartDaubAnimationAsync(PvpSquareModel squareModel, IPvpCardView cardView,
            CancellationToken token)
        {
            var dauberResult =
                await DauberViewsFactory.CreateDefaultOpponentDauberAsync(Context.EventInfo.ThemeName, token);

            if (dauberResult.IsCancelled || token.IsCancellationRequested)
            {
                dauberResult.DisposeIfCompleted();
                return;
            }

            var contentView = dauberResult.Result;

            // First throws if the card view has no square with this index.
            var squareComponent = cardView.Squares.First(x => x.Index == squareModel.Index);

            squareComponent.SetTextStyle(squareModel.Modifier.Type);
            squareComponent.SetDauber(contentView);
        }
    }
}
