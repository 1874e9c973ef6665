/*
 * Binds image loader components to web images: Setup passes the component's absolute URI and the
 * held WebImageLoader to the view facade, or logs a warning when Image is not absolute.
 */
using System;
using BB.Assets.Download;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Components;
using BB.Features.FeaturedSystem.Views;
using XLog;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Assets
{
    public class SetupImageAsset : ISetupAsset
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(SetupImageAsset));
        private readonly WebImageLoader _webImageLoader;

        public SetupImageAsset(WebImageLoader webImageLoader)
        {
            _webImageLoader = webImageLoader;
        }

        public bool CanSetup(string path)
        {
            return FeaturedSystemHelper.IsImageAsset(path);
        }

        public void Setup(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // A relative or null Image fails TryCreate, so no loader is set up for that component.
            if (Uri.TryCreate(component.Image, UriKind.Absolute, out var uri))
            {
                // AbsoluteUri keeps the scheme, host and query.
                viewFacade.SetupImageLoader(component.Name, uri.AbsoluteUri, _webImageLoader);
            }
            else
            {
                Log.Warn($"Invalid web url: `{component.Image}`");
            }
        }
    }
}
