/*
 * Daubs a single square on a card view as a cancellable task, using the square's model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Views;

namespace BB.Features.Pvp.Duel.Modules.Cards.Animators
{
	internal interface IPvpSquaresDauber
	{
		Task DaubSquareAsync(PvpSquareModel squareModel, IPvpCardView cardView, CancellationToken token);
	}
}
