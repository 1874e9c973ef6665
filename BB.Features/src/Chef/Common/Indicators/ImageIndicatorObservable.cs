/*
 * Exposes the remote resource node's ViewLoaded as a public ImageLoaded event, so outside code can
 * react once the image view has arrived.
 */
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators
{
    internal class ImageIndicatorObservable : ImageIndicator
    {
        /// <summary>
        /// Starts with an empty handler, so Invoke works even when nobody has subscribed.
        /// </summary>
        public event System.Action<RemoteResourceContentView> ImageLoaded = _ => { };

        public ImageIndicatorObservable(AbstractNode rootNode, string nodeId, IRemoteResourceLoader loader) : base(rootNode, nodeId, loader)
        {
            RemoteResourceNode.ViewLoaded += v =>
            {
                ImageLoaded.Invoke(v);
            };
        }
    }
}
