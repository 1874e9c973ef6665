/*
 * Popup contract with a Unit result that exposes a collect component, awaitable normal and fast
 * show and hide methods, and an argument-less event.
 */
using BB.Assets;
using BB.Features.Chef.Common.PantryPass;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.PantryPass;

public interface ICollectPantryPassPopup : IContentViewWithResult<Unit>
{
    event System.Action ShowFastEnded;
    ICollectPantryPassComponent CollectComponent { get; }
    Task ShowAsync();
    Task ShowFastAsync();
    Task HideAsync();
    Task HideFastAsync();
}
