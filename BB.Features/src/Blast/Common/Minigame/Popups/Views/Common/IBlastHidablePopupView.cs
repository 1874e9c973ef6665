/*
 * Blast popup that completes with a Unit result, can be cancelled, and can be hidden through an
 * awaitable HideAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;

namespace BB.Features.Blast.Common.Minigame.Popups.Views.Common
{
    internal interface IBlastHidablePopupView :  IContentViewWithResult<Unit>, ICancallable
    {
        Task HideAsync();
    }
}
