/*
 * Sets up a view for an SWF-style image path by testing the path against a fixed sequence of asset
 * categories and passing the first match to the matching view facade call. The categories are
 * checked in this order: dauber, emoticon, postcard, album sticker, chef ingredient, hidden
 * objects, craft, then a generic mapped scene as the fallback. Each branch returns, so at most one
 * setup happens per call. A failed lookup, such as a negative id, an unknown city or an unmappable
 * path, only logs a warning and leaves the view unset. Postcards also need the cities repository
 * and a per-city facade built by the injected factory.
 */
using System;
using BB.Assets.Download;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Components;
using BB.Features.FeaturedSystem.Views;
using XLog;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Assets
{
    public class SetupSwfAsset : ISetupAsset
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(SetupSwfAsset));

        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly ICitiesRepository _citiesRepository;
        /// <summary>
        /// Builds a city facade from a city id; it is called only in the postcard branch, at most
        /// once per call.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public SetupSwfAsset(IRemoteResourceLoader remoteResourceLoader, ICitiesRepository citiesRepository, Func<int, ICityFacade> cityFacadeFactory)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _citiesRepository = citiesRepository;
            _cityFacadeFactory = cityFacadeFactory;
        }

        /// <summary>
        /// The binder picks the first ISetupAsset whose CanSetup returns true, so this handler
        /// takes every path the helper recognises as SWF.
        /// </summary>
        public bool CanSetup(string path)
        {
            return FeaturedSystemHelper.IsSwfAsset(path);
        }

        /// <summary>
        /// The component's Image is used as the path and its Name as the target view name.
        /// </summary>
        public void Setup(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            Setup(component.Image, component.Name, viewFacade);
        }

        private void Setup(string path, string componentName, IFeaturedViewFacade viewFacade)
        {
            // Dauber is checked first, so a path that would also match a later category is handled
            // as a dauber.
            if (FeatureSystemAssetsMapping.IsDauberAsset(path))
            {
                var mappedAsset = FeatureSystemAssetsMapping.AsMappedScene(path);
                viewFacade.SetupRemoteDauber(componentName, mappedAsset, _remoteResourceLoader);
                return;
            }

            if (FeatureSystemAssetsMapping.IsEmoticonAsset(path))
            {
                var emoticonId = FeatureSystemAssetsMapping.GetContentId(path);
                // A negative content id is treated as not found. The branch still returns after
                // the warning, so the generic fallback is not tried.
                if (emoticonId >= 0)
                {
                    viewFacade.SetupEmoticon(componentName, emoticonId);
                }
                else
                {
                    Log.Warn($"Couldn't find an emoticon with id {emoticonId} by path {path}");
                }

                return;
            }

            if (FeatureSystemAssetsMapping.IsPostcardAsset(path))
            {
                var cityPrefix = FeatureSystemAssetsMapping.GetCityPrefix(path);
                // The city is looked up by the prefix taken from the path. The city's facade then
                // supplies the postcard asset path, which is used instead of the original path.
                var city = _citiesRepository.Get(cityPrefix);

                if (city != null)
                {
                    var cityFacade = _cityFacadeFactory(city.Id);
                    // The final argument here is false, while the hidden objects, craft and
                    // fallback branches pass true.
                    viewFacade.SetupRemoteMappedScene(componentName, cityFacade.PostcardAssetPath, _remoteResourceLoader, false);
                }
                else
                {
                    Log.Warn($"Couldn't find a city with prefix {cityPrefix} by path {path}");
                }

                return;
            }

            if (FeatureSystemAssetsMapping.IsAlbumStickerAsset(path))
            {
                var packContentId = FeatureSystemAssetsMapping.GetContentId(path);
                
                // Both the content id and the album id and rarity pair must be found, and each
                // failure logs its own warning.
                if (packContentId >= 0)
                {
                    if (FeatureSystemAssetsMapping.TryGetAlbumStickerData(path, out var albumId, out var rarity))
                    {
                        viewFacade.SetupAlbumSticker(componentName, albumId, packContentId, rarity);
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

                return;
            }

            if (FeatureSystemAssetsMapping.IsChefIngredientAsset(path))
            {
                var ingredientId = FeatureSystemAssetsMapping.GetContentId(path);
                var chefId = FeatureSystemAssetsMapping.GetChefRestaurantId(path);

                // Both ids must be non-negative. If either is negative, setup is skipped and the
                // warning logs both values so the failing one can be seen.
                if (ingredientId >= 0 && chefId >= 0)
                {
                    viewFacade.SetupChefIngredient(componentName, chefId, ingredientId);
                }
                else
                {
                    Log.Warn($"Couldn't find contentId by path {path} for chef ingredient asset, ingredientId: {ingredientId}, chefId: {chefId}");
                }

                return;
            }

            if (FeatureSystemAssetsMapping.IsHiddenObjectsAsset(path))
            {
                var hoScene = FeatureSystemAssetsMapping.GetHiddenObjectsMappedScene(path);
                // A null mapped scene is treated as an unmappable path.
                if (hoScene != null)
                {
                    viewFacade.SetupRemoteMappedScene(componentName, hoScene, _remoteResourceLoader, true);
                }
                else
                {
                    Log.Warn($"Unable to map an SWF path {path} to a for hidden objects asset");
                }

                return;
            }

            if (FeatureSystemAssetsMapping.IsCraftAsset(path))
            {
                var hoScene = FeatureSystemAssetsMapping.GetCraftMappedScene(path);
                if (hoScene != null)
                {
                    viewFacade.SetupRemoteMappedScene(componentName, hoScene, _remoteResourceLoader, true);
                }
                else
                {
                    Log.Warn($"Unable to map an SWF path {path} to a for hidden objects asset");
                }

                return;
            }

            // This is the fallback for any SWF path that matched none of the categories above: it
            // maps the path to a generic scene or, if that yields null, logs a warning.
            var mappedScene = FeatureSystemAssetsMapping.AsMappedScene(path);
            if (mappedScene != null)
            {
                viewFacade.SetupRemoteMappedScene(componentName, mappedScene, _remoteResourceLoader, true);
            }
            else
            {
                Log.Warn($"Unable to map an SWF path {path} to a known asset path");
            }
        }
    }
}
