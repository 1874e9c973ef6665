/*
 * Handles Web paths that FeaturedSystemHelper.IsSwfAsset accepts and maps each kind of SWF path to
 * the matching content view. The path is tested against the asset kinds in a fixed order: dauber,
 * emoticon, postcard, album sticker, chef ingredient, hidden objects, then a generic mapped scene;
 * the first match wins. When an id cannot be extracted, a city cannot be found or a scene cannot
 * be mapped, a warning is logged and the component stays unbound instead of an exception being
 * thrown.
 */
using BB.Assets.Download;
using BB.Features.City;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using System;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class SetupSwfAsset : ISetupAsset
    {
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(SetupSwfAsset));

        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly ICitiesRepository _citiesRepository;
        /// <summary>
        /// Builds a city facade from a city id; it is used only for postcards, to get the city's
        /// postcard asset path.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public SetupSwfAsset(IRemoteResourceLoader remoteResourceLoader, ICitiesRepository citiesRepository, Func<int, ICityFacade> cityFacadeFactory)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _citiesRepository = citiesRepository;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public bool CanSetup(string path)
        {
            return FeaturedSystemHelper.IsSwfAsset(path);
        }

        public void Setup(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // Only the image path and the component name are needed, so the rest of the component
            // is not passed on.
            Setup(component.Image, component.Name, viewFacade);
        }

        private void Setup(string path, string componentName, IFeaturedViewFacade viewFacade)
        {
            if (FeatureSystemAssetsMapping.IsDauberAsset(path))
            {
                var projectPath = FeatureSystemAssetsMapping.AsMappedScene(path);
                viewFacade.SetupRemoteDauber(componentName, projectPath, _remoteResourceLoader);
            }
            else if (FeatureSystemAssetsMapping.IsEmoticonAsset(path))
            {
                var contentId = FeatureSystemAssetsMapping.GetContentId(path);
                // A negative content id means none could be read from the path, so only
                // non-negative ids reach the view.
                if (contentId >= 0)
                {
                    viewFacade.SetupEmoticon(componentName, contentId);
                }
                else
                {
                    Log.Warn($"Couldn't find an emoticon with id {contentId} by path {path}");
                }
            }
            else if (FeatureSystemAssetsMapping.IsPostcardAsset(path))
            {
                // The city prefix taken from the path selects the city. The postcard scene path
                // then comes from that city's facade, not from the SWF path itself.
                var cityPrefix = FeatureSystemAssetsMapping.GetCityPrefix(path);
                var city = _citiesRepository.Get(cityPrefix);
                if (city != null)
                {
                    var cityFacade = _cityFacadeFactory.Invoke(city.Id);
                    viewFacade.SetupRemoteMappedScene(componentName, cityFacade.PostcardAssetPath, _remoteResourceLoader);
                }
                else
                {
                    Log.Warn($"Couldn't find a city with prefix {cityPrefix} by path {path}");
                }
            }
            else if (FeatureSystemAssetsMapping.IsAlbumStickerAsset(path))
            {
                // An album sticker needs three values: a content id from the path, plus an album
                // id and a rarity from TryGetAlbumStickerData. Each missing piece logs its own
                // warning.
                var contentId = FeatureSystemAssetsMapping.GetContentId(path);
                if (contentId >= 0)
                {
                    if (FeatureSystemAssetsMapping.TryGetAlbumStickerData(path, out var albumId, out var rarity))
                    {
                        viewFacade.SetupAlbumSticker(componentName, albumId, contentId, rarity);
                    }
                    else
                    {
                        Log.Warn($"Couldn't extract albumId or rarity from path {path} for album sticker asset");
                    }
                }
                else
                {
                    Log.Warn($"Couldn't find contentId by path {path} for album sticker asset");
                }
            }
            else if (FeatureSystemAssetsMapping.IsChefIngredientAsset(path))
            {
                var contentId = FeatureSystemAssetsMapping.GetContentId(path);
                var restaurantId = FeatureSystemAssetsMapping.GetChefRestaurantId(path);
                // The ingredient id and the restaurant id must both be non-negative; on failure,
                // both values are logged.
                if (contentId >= 0 && restaurantId >= 0)
                {
                    viewFacade.SetupChefIngredient(componentName, restaurantId, contentId);
                }
                else
                {
                    Log.Warn($"Couldn't find contentId by path {path} for chef ingredient asset, ingredientId: {contentId}, chefId: {restaurantId}");
                }
            }
            else if (FeatureSystemAssetsMapping.IsHiddenObjectsAsset(path))
            {
                var projectPath = FeatureSystemAssetsMapping.GetHiddenObjectsMappedScene(path);
                if (projectPath != null)
                {
                    // The hidden-objects and generic scenes pass true as the last argument,
                    // whereas postcards omit it.
                    viewFacade.SetupRemoteMappedScene(componentName, projectPath, _remoteResourceLoader, true);
                }
                else
                {
                    Log.Warn($"Unable to map an SWF path {path} to a for hidden objects asset");
                }
            }
            else
            {
                // Fallback for any other SWF path; a null mapping means the path is not a known
                // asset.
                var projectPath = FeatureSystemAssetsMapping.AsMappedScene(path);
                if (projectPath != null)
                {
                    viewFacade.SetupRemoteMappedScene(componentName, projectPath, _remoteResourceLoader, true);
                }
                else
                {
                    Log.Warn($"Unable to map an SWF path {path} to a known asset path");
                }
            }
        }
    }
}
