/*
 * Works out which bundles a city needs and hands that list to the shared AssetsLoader base.
 * CityAssetsLoader asks CityBundleIdsProvider for one city's ids and records each one in
 * TrackableBundles. The provider builds the list in three parts, in this order: the city's own
 * bundle, one bundle per collection item from the session, and bundles that depend on the city
 * type. The type-specific part draws on the cities repository, the user inventory, package lists
 * and the checkpoint path providers.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.Resources.Dynamic;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Utils;

namespace BB.Features.City.LoadAssets
{
    internal class CityAssetsLoader: AssetsLoader, ICityAssetsLoader
    {
        private readonly int _cityId;
        private readonly ICityBundleIdsProvider _bundleIdsProvider;
        private readonly TrackableBundles _trackableBundles;

        public CityAssetsLoader(
            int cityId,
            RemoteResources.ProgressReporter<string> progressReporter,
            ICityBundleIdsProvider bundleIdsProvider,
            IRemoteResourceManager remoteResourceManager,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            TrackableBundles trackableBundles)
            : base(
                progressReporter,
                remoteResourceManager,
                downloadRemoteResourceCommand)
        {
            _cityId = cityId;
            _bundleIdsProvider = bundleIdsProvider;
            _trackableBundles = trackableBundles;
        }

        /// <summary>
        /// The provider's lazy sequence is materialised once, so the same array is both tracked and
        /// returned. Enumerating it twice would repeat the repository and session lookups.
        /// </summary>
        protected override string[] GetBundlesToDownload()
        {
            var result = _bundleIdsProvider.GetBundlesForCity(_cityId).ToArray();
            foreach (var bundleId in result)
            {
                _trackableBundles.Add(bundleId);
            }
            return result;
        }
    }

    internal class CityBundleIdsProvider : ICityBundleIdsProvider
    {
        private readonly ICitiesRepository _citiesRepository;
        private readonly IPackageListRegistry _packageListRegistry;
        private readonly ICheckpointAssetsPathProvider[] _assetsPathProviders;
        private readonly Communication.GameSession _gameSession;
        
        private const string CityBundleIdTemplate = "city_{0}";

        public CityBundleIdsProvider(
            ICitiesRepository citiesRepository,
            IPackageListRegistry packageListRegistry,
            Communication.GameSession gameSession,
            ICheckpointAssetsPathProvider[] assetsPathProviders)
        {
            _citiesRepository = citiesRepository;
            _packageListRegistry = packageListRegistry;
            _gameSession = gameSession;
            _assetsPathProviders = assetsPathProviders;
        }

        public IEnumerable<string> GetBundlesForCity(int id)
        {
            // For id 7 the first entry is "city_7". The collection ids follow it, then the
            // type-specific ids.
            var bundleIds = new List<string>{ string.Format(CityBundleIdTemplate, id) };
            bundleIds.AddRange(GetCityCollectionBundlesIds(id));
            bundleIds.AddRange(GetTypeSpecificBundleIds(id));
            return bundleIds;
         }

        private string[] GetCityCollectionBundlesIds(int cityId)
        {
            // The session's collections are looked up by city id. The result holds one key per
            // collection item, in item order.
            var cityCollectionInfo = _gameSession.Collections[cityId];

            var res = new string[cityCollectionInfo.Items.Count];

            for (int i = 0; i < cityCollectionInfo.Items.Count; i++)
            {
                var item = cityCollectionInfo.Items[i];
                // An item with Id 3 gives the path
                // "dynamic/features/collections/3/collection.object", which is then turned into a
                // content node key.
                res[i] = string.Format("dynamic/features/collections/{0}/collection.object", item.Id).GetContentNodeKey();
            }

            return res;
        }
        
        /// <summary>
        /// This is an iterator, so the repository lookup runs only when AddRange enumerates it.
        /// City types other than Bingo and Slots yield nothing.
        /// </summary>
        private IEnumerable<string> GetTypeSpecificBundleIds(int id)
        {
            var city = _citiesRepository.Get(id);
            
            switch (city.Type)
            {
                case CityType.Bingo:
                    yield return string.Format("dynamic/features/daubers/{0}/dauber.object", _gameSession.UserInventory.DauberId).GetContentNodeKey();
                    yield return string.Format("dynamic/bingo/city_{0}/title/title.object", id).GetContentNodeKey();

                    // The filter keeps providers whose Checkpoint flags include the DynamicBoard
                    // bit. A provider flagged DynamicBoard|Slots therefore passes both this filter
                    // and the Slots one. Distinct removes duplicates only within this group, not
                    // against the package-list ids that follow.
                    var dynamicBoardAssets = _assetsPathProviders.Where(x => (x.Checkpoint & PackageAttributes.Checkpoints.DynamicBoard) ==
                                                                             PackageAttributes.Checkpoints.DynamicBoard)
                        .SelectMany(x => x.GetBundleIds()).Distinct();

                    foreach (var dynamicBoardAsset in dynamicBoardAssets)
                    {
                        yield return dynamicBoardAsset;
                    }

                    // The animation path from the city config is inserted into the bundle path
                    // only when the config enables a custom bingo animation.
                    if (city.Config.HasCustomBingoAnimation)
                    {
                        yield return $"dynamic/features/bingo_modules/bingo_animations/{city.Config.BingoAnimationPath}/bingo.object".GetContentNodeKey();
                    }
                    
                    // The woo bundle is added only for ids listed in the session's
                    // WooActiveCities.
                    if (_gameSession.GameInfo.WooActiveCities.Contains(id))
                    {
                        yield return "builtin/features/woo";
                    }

                    foreach (var package in _packageListRegistry.GetBundles(PackageAttributes.Checkpoints.DynamicBoard))
                    {
                        yield return package;
                    }
                    break;
                // Slots order: three fixed bundles, then the package list, then the path
                // providers. This is the reverse of the bingo order for the last two groups.
                case CityType.Slots:
                    yield return "external/features/slots/win_wheels";
                    yield return "external/features/slots/big_win/version_1";
                    yield return "external/features/slots/big_win/version_2";
                    
                    foreach (var package in _packageListRegistry.GetBundles(PackageAttributes.Checkpoints.Slots))
                    {
                        yield return package;
                    }
                    
                    var slotBoardAssets = _assetsPathProviders.Where(x => (x.Checkpoint & PackageAttributes.Checkpoints.Slots) ==
                                                                             PackageAttributes.Checkpoints.Slots)
                        .SelectMany(x => x.GetBundleIds()).Distinct();

                    foreach (var dynamicBoardAsset in slotBoardAssets)
                    {
                        yield return dynamicBoardAsset;
                    }
                    
                    break;
            }
        }
    }
}
