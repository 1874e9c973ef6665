/*
 * Declares async, cancellable creation of the save-up HUD elite widget, returned inside an
 * OperationResult.
 */
using BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame.Common.Hud.EliteWidget
{
    public interface ICreateSaveUpHudEliteWidgetCommand
    {
        Task<OperationResult<ISaveUpHudEliteWidget>> ExecuteAsync(CancellationToken token);
    }
}
