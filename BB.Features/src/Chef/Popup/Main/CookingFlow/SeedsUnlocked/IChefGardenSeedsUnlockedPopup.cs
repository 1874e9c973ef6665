/*
 * Garden seeds unlocked popup: a content view yielding a Unit result, set up from a category order
 * number and shown asynchronously.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SeedsUnlocked
{
    internal interface IChefGardenSeedsUnlockedPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        Task ShowAsync();

        void SetupView(int categoryOrder);
    }
}
