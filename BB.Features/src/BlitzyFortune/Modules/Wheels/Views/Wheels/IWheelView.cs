/*
 * Wheel content view. Wedges arrive as an array, and spinning starts and stops asynchronously
 * under a cancellation token. Showing is available only as an action, while hiding is available
 * both as an action and as a direct call.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using Monosyne.Actions;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    internal interface IWheelView : IContentView
    {
        int RequiredWedgesQuantity { get; }

        void SetWedges(IWedgeView[] wedges);

        void Hide();

        Task StartSpinAsync(CancellationToken token);

        Task StopSpinAsync(int wedgeNumber, CancellationToken token);

        AbstractAction GetHideWheelAction();

        AbstractAction GetShowWheelAction();
    }
}
