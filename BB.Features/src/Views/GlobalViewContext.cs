using System.Threading.Tasks;

using Core;
using Monosyne;
using Monosyne.Scene.V3;

using BB.Controllers;
using BB.MonosyneExt;

namespace BB.Features.Views
{
    /// <summary>
    /// One view context per authenticated session, over its own node that the HUD attaches above its
    /// panels. GetViewContextAsync waits until the node is first attached.
    /// </summary>
    public class GlobalViewContext : IGlobalViewContext
    {
        private readonly ContainerNode _node;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly TaskCompletionSource<IOperationResult<IViewContext>> _viewContext =
            new TaskCompletionSource<IOperationResult<IViewContext>>();

        public GlobalViewContext(Game game, ViewContextFactory viewContextFactory)
        {
            _node = new ContainerNode(game) { Id = nameof(GlobalViewContext) };
            _viewContextFactory = viewContextFactory;
        }

        public Task<IOperationResult<IViewContext>> GetViewContextAsync()
        {
            return _viewContext.Task;
        }

        public void AttachTo(ContainerNode parent, int drawOrder)
        {
            parent.AddChildWithDrawOrder(_node, drawOrder);

            if (!_viewContext.Task.IsCompleted)
                _viewContext.SetResult(new OperationResult<IViewContext>(_viewContextFactory(_node, nameof(GlobalViewContext))));
        }

        public void DetachFrom(ContainerNode parent)
        {
            parent.RemoveChild(_node);
        }
    }
}
