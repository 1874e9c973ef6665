/*
 * Global view context that attaches to and detaches from a parent container at a draw order, and
 * yields its view context asynchronously inside an operation result.
 */
using System.Threading.Tasks;

using Core;
using Monosyne.Scene.V3;

using BB.Controllers;

namespace BB.Features.Views
{
    public interface IGlobalViewContext
    {
        Task<IOperationResult<IViewContext>> GetViewContextAsync();

        void AttachTo(ContainerNode parent, int drawOrder);

        void DetachFrom(ContainerNode parent);
    }
}
