/*
 * Boosts info popup whose result is Unit, so it yields no value. It implements ICancallable and
 * shows and hides asynchronously.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Garden.Boosts.InfoPopup
{
    internal interface IChefGardenBoostsInfoPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        Task ShowAsync();
        Task HideAsync();
    }
}
