/*
 * Tooltip for a power-up: its data is set from a StorePowerUpsModel, it is shown at a
 * ContainerNode, and ShowingTask can be awaited.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Store.Tabs.PowerUps.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    public interface IPowerUpsBalanceTooltipView : IContentView
    {
        Task ShowingTask { get; }
        void SetTooltipData(StorePowerUpsModel storePowerUpsModel);
        void Show(ContainerNode node);
    }
}
