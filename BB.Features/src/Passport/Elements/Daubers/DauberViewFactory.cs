/*
 * Builds dauber views from an id, a colour and a size. A colour id is first converted through
 * IColorConverter and then passed to the overload that takes a Color. Fade animation is always on,
 * and the resource path is built from the dauber id.
 */
using BB.Assets.Download;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Passport.Elements.Daubers
{
    public class DauberViewFactory : IDauberViewFactory
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IColorConverter _colorConverter;

        public DauberViewFactory(
            Game game, 
            IRemoteResourceLoader remoteResourceLoader, 
            IColorConverter colorConverter)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _colorConverter = colorConverter;
        }

        public IDauberView Create(int dauberId, int colorId, Size size, bool withShadow)
        {
            var color = _colorConverter.ToColor(colorId);
            return Create(dauberId, color, size, withShadow);
        }

        public IDauberView Create(int dauberId, Color color, Size size, bool withShadow)
        {
            var view = new DauberView(_game, _remoteResourceLoader, true, withShadow)
            {
                Color = color
            };
            // The size goes on the inner resource node, not on the shadow wrapper.
            view.DauberNode.BoundingRect = new Rectangle(size);
            // For example, dauber id 7 loads "dynamic/features/daubers/7/dauber.object".
            view.DauberPath = $"dynamic/features/daubers/{dauberId}/dauber.object";
            return view;
        }
    }
}
