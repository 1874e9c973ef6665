/*
 * Takes the canvas and slots container nodes and runs as an awaitable task that the token can
 * cancel.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Menu
{
    /// <summary>
    /// Shows slots_new_location tooltip.
    /// </summary>
    public interface IShowSlotsNewLocationTooltipCommand
    {
        Task ExecuteAsync(
            ContainerNode canvas,
            ContainerNode slots,
            CancellationToken token);
    }
}
