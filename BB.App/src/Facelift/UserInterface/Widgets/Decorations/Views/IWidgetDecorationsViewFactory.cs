/*
 * Declares cancellable async creation of a decorations view from a path, wrapped in an
 * OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.Decorations.Views
{
    public interface IWidgetDecorationsViewFactory
    {
        Task<OperationResult<IWidgetDecorationsView>> CreateDecorationsViewAsync(string path, CancellationToken token);
    }
}
