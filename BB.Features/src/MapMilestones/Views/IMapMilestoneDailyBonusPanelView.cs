/*
 * Collectible content view for the daily bonus panel, with show and hide calls that can be
 * awaited.
 */
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common.Views;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneDailyBonusPanelView : ICollectibleView, IContentView
    {
        Task ShowAsync();
        Task HideAsync();
    }
}
