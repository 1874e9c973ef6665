/*
 * Declares a clickable bridge with awaitable and immediate lowering, raised clickable, raised
 * unclickable and lowered states, and a city-name tooltip.
 */
using System;
using System.Threading.Tasks;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandBridgeComponent
    {
        event Action Clicked;

        Task LowerAsync();
        void SetRaisedClickable();
        void SetRaisedUnClickable();
        void SetLowered();
        void ShowTooltip(string cityName);

        void Lower();
    }
}
