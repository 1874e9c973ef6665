/*
 * A view whose content is an empty placeholder until its remote resource loads. The loaded view is
 * stylized with the stored config and attached to the placeholder only on success. The outcome
 * completes the task returned by AwaitStyleAppliedAsync.
 */
namespace BB.Features.StyleUi.Views
{
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Assets.Download;

    using Common.Models;

    using Monosyne.Scene.V3;
    using MonosyneExt;
    using Size = Monosyne.Size;

    internal class StyleUiRemoteView : ContentViewBase, IStyleUiRemoteView
    {
        private readonly IStyleUiProcessor _styleUiProcessor;
        private readonly StyleConfigsModel _styleConfigs;

        private readonly TaskCompletionSource<bool> _applyStyleSource;

        private readonly ContainerNode _styleUiViewPlaceholder;
        private readonly RemoteResourceNode<IStyleUiView> _styleUiViewRemoteNode;

        public StyleUiRemoteView(
            IStyleUiProcessor styleUiProcessor,
            IRemoteResourceLoader remoteResourceLoader,
            Monosyne.Game game,
            StyleConfigsModel styleConfigs,
            Size size)
        {
            _styleUiProcessor = styleUiProcessor;
            _styleConfigs = styleConfigs;
            _applyStyleSource = new TaskCompletionSource<bool>();

            _styleUiViewPlaceholder = new ContainerNode(game, 0)
            {
                BoundingRect = new Monosyne.Rectangle(size)
            };
            _styleUiViewRemoteNode = new RemoteResourceNode<IStyleUiView>(game, remoteResourceLoader, true)
            {
                BoundingRect = new Monosyne.Rectangle(size)
            };
            _styleUiViewRemoteNode.ViewLoaded += this.OnViewLoaded;
            _styleUiViewRemoteNode.Path = _styleConfigs.ResourcePath;
        }

        public override ContainerNode Content => _styleUiViewPlaceholder;

        public Monosyne.Renderers.StretchMode StretchMode { get; set; }

        public Task<bool> AwaitStyleAppliedAsync()
        {
            return _applyStyleSource.Task;
        }

        protected override void OnDispose()
        {
            _styleUiViewRemoteNode.ViewLoaded -= this.OnViewLoaded;
            // The remote node gets a parent only after a successful load. If that never happened,
            // it is disposed here instead.
            if (!_styleUiViewRemoteNode.HasParent())
            {
                _styleUiViewRemoteNode.Dispose();
            }

            base.OnDispose();
        }

        private void OnViewLoaded(IStyleUiView loadedView)
        {
            var success = _styleUiProcessor.TryStylizeView(loadedView, _styleConfigs);
          
            // On failure the loaded view is not attached, so the placeholder stays empty while the
            // task still completes with false.
            if (success)
            {
                UpdateBoundingIfEmpty(_styleUiViewRemoteNode, loadedView.Content);
                UpdateBoundingIfEmpty(_styleUiViewPlaceholder, loadedView.Content);
                _styleUiViewPlaceholder.AddChild(_styleUiViewRemoteNode);
            }

            // The task can be completed only once; a second ViewLoaded would make SetResult throw.
            _applyStyleSource.SetResult(success);
        }

        /// <summary>
        /// Adopts the source bounds only when the target's bounds are empty. For example, a view
        /// built with Size.Empty takes the loaded content's rectangle, while a given size is kept.
        /// </summary>
        private static void UpdateBoundingIfEmpty(AbstractNode toNode, AbstractNode fromNode)
        {
            if (toNode.BoundingRect.IsEmpty())
            {
                toNode.BoundingRect = fromNode.BoundingRect;
            }
        }

    }
}
