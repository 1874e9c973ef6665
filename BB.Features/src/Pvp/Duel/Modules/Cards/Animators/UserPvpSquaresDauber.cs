/*
 * User form of the square dauber. It loads the default user dauber view for the event theme, then
 * applies the modifier text style and that view to the card square with the model's index.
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
    internal class UserPvpSquaresDauber : PvpSquaresDauberBase,
        IUserPvpSquaresDauber
    {
        public UserPvpSquaresDauber(IPvpDataContext context, IPvpDauberViewsFactory dauberViewsFactory) : base(
            context, dauberViewsFactory)
        {
        }

        protected override async Task StartDaubAnimationAsync(PvpSquareModel squareModel, IPvpCardView cardView,
            CancellationToken token)
        {
            var dauberResult =
                await DauberViewsFactory.CreateDefaultUserDauberAsync(Context.EventInfo.ThemeName, token);

            // Checking the token as well as IsCancelled also drops a view that finished loading
            // after cancellation; DisposeIfCompleted releases such a view.
            if (dauberResult.IsCancelled || token.IsCancellationRequested)
            {
                dauberResult.DisposeIfCompleted();
                return;
            }

            var contentView = dauberResult.Result;

            // First throws if no square on the card has the model's index.
            var squareComponent = cardView.Squares.First(x => x.Index == squareModel.Index);

            squareComponent.SetTextStyle(squareModel.Modifier.Type);
            squareComponent.SetDauber(contentView);
        }
    }
}
