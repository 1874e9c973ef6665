/*
 * Declares a collect popup that has a unit result and can be cancelled. Its completion animation
 * is awaitable and takes the points as text.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Dice.Common.Views.Popups
{
	public interface IDiceCollectItemsPopup : IContentViewWithResult<Monosyne.Unit>, ICancallable
    {
        Task ShowCompleteAnimationAsync(string points);
    }
}
