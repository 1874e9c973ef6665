/*
 * Content view yielding a Unit result for the huge success popup. It adds only an awaitable hide
 * step.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.HugeSuccess
{
    internal interface IHugeSuccessPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        Task HideAsync();
    }
}
