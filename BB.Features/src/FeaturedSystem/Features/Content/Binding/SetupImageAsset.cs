/*
 * Handles Web image paths. It accepts the paths that FeaturedSystemHelper.IsImageAsset recognises
 * and loads them through the WebImageLoader.
 */
using System;
using BB.Assets.Download;
using BB.Features.City;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class SetupImageAsset : ISetupAsset
    {
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(SetupImageAsset));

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
            // Only absolute URIs are loaded; a relative or malformed path logs a warning and
            // leaves the component unbound.
            if (Uri.TryCreate(component.Image, UriKind.Absolute, out var uri))
            {
                // The full absolute URI is passed, keeping the scheme, host and query.
                viewFacade.SetupImageLoader(component.Name, uri.AbsoluteUri, _webImageLoader);
                return;
            }

            Log.Warn($"Invalid web url: `{component.Image}`");
        }
    }
}
