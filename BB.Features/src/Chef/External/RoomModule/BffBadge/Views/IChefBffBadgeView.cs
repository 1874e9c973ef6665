/*
 * Outer badge view that receives a content view through SetContent and declares the same fade and
 * index-based chest methods.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Chef.External.RoomModule.BffBadge.Views;

public interface IChefBffBadgeView : IContentView
{
    void SetContent(IChefBffBadgeContentView contentView);
    void FadeOut();
    void ShowChestStatic(int index);
    Task ShowChestAsync(int index);
    Task HideChestAsync(int index);
}
