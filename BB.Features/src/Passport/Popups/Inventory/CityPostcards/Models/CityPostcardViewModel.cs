/*
 * Exposes one city's postcard data to the postcard list: its tier, collection progress, asset path
 * and star progress, plus an availability state that raises AvailabilityChanged on every set. Tier
 * info is read once in the constructor, so the tier-based values reflect the city as it was at
 * that point. The item counts query the collection live, but they use that captured tier.
 * Postcards sort by unlock level, then by rank, then by city order.
 */
using System;
using System.Threading.Tasks;
using BB.Assets; using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Infra;
using BB.Features.Models.Collections;
using BB.Features.Passport.Popups.Inventory.Events;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Stars;
using BB.Features.Stars.Models;
using BB.Features.Stars.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards.Models
{
    public class CityPostcardViewModel : ViewModelBase, IComparable<CityPostcardViewModel>
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event Action AvailabilityChanged = () => { };
        private readonly ControllerBase _controllerBase;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly CityModel _cityModel;
        private readonly ICityFacade _cityFacade;
        private readonly CityTierInfo _tierInfo;
        private readonly StarsProgressInfo _starsProgressInfo;
        private CityAvailabilityType _availability;

        public CityPostcardViewModel(ControllerBase controllerBase, ICreateResourceCommand createResourceCommand, CityModel cityModel, ICityFacade cityFacade)
        {
            _controllerBase = controllerBase;
            _createResourceCommand = createResourceCommand;
            _cityModel = cityModel;
            _cityFacade = cityFacade;
            _tierInfo = _cityFacade.TiersInfo.GetCityTierInfo();
            // Star progress is fetched only for cities that support stars. Otherwise it stays
            // null, and CreateStarsViewAsync throws before using it.
            if (_cityFacade.SupportsStars)
            {
                _starsProgressInfo = cityFacade.GetStarsProgressInfo();
            }
        }

        public CityAvailabilityType Availability
        {
            get => _availability;
            set
            {
                // The event is raised on every assignment, even when the value is unchanged.
                _availability = value;
                AvailabilityChanged();
            }
        }

        public bool SupportsStars => _cityFacade.SupportsStars;
        
        public int GoldPassedCount => _tierInfo.LastCollectionTierCompleteCount;

        public CityTier CityTier => _tierInfo.CurrentCityTier;

        public int CollectionItemsCount => _cityFacade.Collection.GetItemsCount(_tierInfo.CurrentCollectionTier);

        public int CompletedCollectionItemsCount => _cityFacade.Collection.GetCollectedItemsCount(_tierInfo.CurrentCollectionTier);

        public bool HasCityTier => _cityFacade.TiersInfo.HasMultipleCollections;

        public string ResourcePath => _cityFacade.SmallPostcardAssetPath;
        public async Task<IStarsView> CreateStarsViewAsync()
        {
            if (!SupportsStars)
            {
                throw new InvalidOperationException();
            }

            // Loading is tied to the owning controller's StopToken. A cancelled load returns null,
            // so callers must handle a null view.
            var createViewResult = await _createResourceCommand.ExecuteAsync<IStarsView>(DownloadSettings.Default, _controllerBase.StopToken);
            if (createViewResult.IsCancelled)
            {
                return null;
            }

            createViewResult.Result.SetInfo(_starsProgressInfo);
            return createViewResult.Result;
        }

        public int CompareTo(CityPostcardViewModel other)
        {
            // Ties on unlock level fall through to rank and then to CityOrder. For example, two
            // cities with equal level and rank and city orders 5 and 3 sort as 3 before 5.
            var result = _cityModel.UnlockLevel.CompareTo(other._cityModel.UnlockLevel);
            if (result == 0)
            {
                result = _cityModel.Rank.CompareTo(other._cityModel.Rank);
                return result != 0 ? result : _cityModel.CityOrder.CompareTo(other._cityModel.CityOrder);
            }
            return result;
        }
    }
}
