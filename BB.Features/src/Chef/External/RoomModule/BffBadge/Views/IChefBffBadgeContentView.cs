/*
 * Badge content view with an immediate fade-out and chest display by index: a static show, plus
 * awaitable animated show and hide.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Chef.External.RoomModule.BffBadge.Views;

public interface IChefBffBadgeContentView : IContentView
{
    void FadeOut();
    void ShowChestStatic(int index);
    Task ShowChestAsync(int index);
    Task HideChestAsync(int index);
}
