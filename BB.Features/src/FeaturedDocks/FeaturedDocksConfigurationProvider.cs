/*
 * Turns cached dock DTOs into FeaturedDockConfiguration objects for Bingo or Slots cities. A
 * request waits on the cache's Updated event until the needed DTO exists and the built dock passes
 * validation. The FeaturedDockConfiguration constructor then trims the dock. ConfigurationUpdated
 * is raised on every cache or badge repository update, on a document configuration update and on
 * ForceConfigurationUpdate. Dispose removes those three subscriptions.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.City.Models;
using BB.Features.FeaturedDocks.Models;
using Core.Utils;

namespace BB.Features.FeaturedDocks
{
	internal class FeaturedDocksConfigurationProvider : IFeaturedDocksConfigurationProvider, IDisposable
	{
		private readonly IFeaturedDocksDtoCache _dtoCache;
		private readonly IFeaturedDockModelBuilder _modelBuilder;
		private readonly IFeaturedDockValidator _validator;
		private readonly IFeaturedDocksSettings _settings;
		private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
		/// <summary>
		/// Get() returns this object as is, and this class never replaces it.
		/// </summary>
		private readonly FeaturedDocksConfiguration _configuration = new FeaturedDocksConfiguration();
		private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;

		/// <summary>
		/// The empty delegate means raising the event needs no null check.
		/// </summary>
		public event Action ConfigurationUpdated = delegate { };

		public FeaturedDocksConfigurationProvider(IFeaturedDocksDtoCache dtoCache,
			IFeaturedDockModelBuilder modelBuilder,
			IFeaturedDockValidator validator,
			IFeaturedDocksSettings settings,
			IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
			FeaturedDockEventAggregator featuredDockEventAggregator)
		{
			_dtoCache = dtoCache;
			_modelBuilder = modelBuilder;
			_validator = validator;
			_settings = settings;
			_featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;

			_dtoCache.Updated += OnCacheUpdated;
			_featuredDocksBadgeDataRepository.Updated += OnFeaturedDocksBadgeDataRepositoryUpdated;
			// A configuration the gradual unlock hands the aggregator reaches the docks as an update.
			_featuredDockEventAggregator = featuredDockEventAggregator;
			// The handler ignores the configuration it receives and only forces an update.
			_featuredDockEventAggregator.FeaturedDockDocument.ConfigurationUpdated.Subscribe(OnDocumentConfigurationUpdated);
		}

		#region Public methods

		public Task<FeaturedDockConfiguration> GetAsync(CityType type, CancellationToken token)
		{
			return GetInternalAsync(type, token);
		}

		public FeaturedDocksConfiguration Get() => _configuration;

		public async Task<ItemType> GetFeaturedItemTypeAsync()
		{
			// Uses the Bingo dock whatever the city type, and cannot be cancelled, so it waits
			// until a valid Bingo dock exists.
			var configuration = await GetBingoConfigurationAsync(CancellationToken.None);

			// Gives the type of the first regular collapsed item, or the enum's default value when
			// there is none.
			return configuration.CollapsedItems.FirstOrDefault()?.Type ?? default(ItemType);
		}

		public void ForceConfigurationUpdate()
		{
			ConfigurationUpdated();
		}

		public void Dispose()
		{
			_dtoCache.Updated -= OnCacheUpdated;
			_featuredDocksBadgeDataRepository.Updated -= OnFeaturedDocksBadgeDataRepositoryUpdated;
			_featuredDockEventAggregator.FeaturedDockDocument.ConfigurationUpdated.Unsubscribe(OnDocumentConfigurationUpdated);
		}

		#endregion

		#region Private methods

		private void OnCacheUpdated()
		{
			ConfigurationUpdated();
		}

		private void OnFeaturedDocksBadgeDataRepositoryUpdated()
		{
			ConfigurationUpdated();
		}

		private void OnDocumentConfigurationUpdated(FeaturedDocksConfiguration configuration) => ForceConfigurationUpdate();

		private Task<FeaturedDockConfiguration> GetInternalAsync(CityType type, CancellationToken token)
		{
			// Every city type other than Bingo uses the Slots dock.
			if (type == CityType.Bingo)
			{
				return GetBingoConfigurationAsync(token);
			}

			return GetSlotsConfigurationAsync(token);
		}

		private async Task<FeaturedDockConfiguration> GetBingoConfigurationAsync(CancellationToken token)
		{
			// This loops because a single cache update need not bring the Bingo DTO; each pass
			// waits for the next Updated raise.
			while (_dtoCache.BingoDockDto == null)
			{
				await UpdateCacheAsync(token);
			}

			var dock = _modelBuilder.GetBingoDock(_dtoCache.BingoDockDto);

			// Bingo docks are checked with ValidateTabs, while Slots docks use Validate. A dock
			// that fails is rebuilt after the next cache update.
			while (!_validator.ValidateTabs(dock))
			{
				await UpdateCacheAsync(token);

				dock = _modelBuilder.GetBingoDock(_dtoCache.BingoDockDto);
			}

			return Create(dock);
		}

		private async Task<FeaturedDockConfiguration> GetSlotsConfigurationAsync(CancellationToken token)
		{
			while (_dtoCache.SlotsDockDto == null)
			{
				await UpdateCacheAsync(token);
			}

			var dock = _modelBuilder.GetSlotsDock(_dtoCache.SlotsDockDto);

			while (!_validator.Validate(dock))
			{
				await UpdateCacheAsync(token);

				dock = _modelBuilder.GetSlotsDock(_dtoCache.SlotsDockDto);
			}

			return Create(dock);
		}

		private Task UpdateCacheAsync(CancellationToken token)
		{
			// Builds a task from the next raise of the cache's Updated event, passing the token
			// along.
			return TaskUtils.FromEvent(a => _dtoCache.Updated += a, a => _dtoCache.Updated -= a, token);
		}

		private FeaturedDockConfiguration Create(Dock dock)
		{
			// Tabs are copied into an array, and the constructor then applies the five-tab,
			// six-page and four-slot limits.
			return new FeaturedDockConfiguration(dock.CollapsedTopItems, dock.CollapsedItems, dock.Tabs.ToArray(),
				_settings);
		}
		#endregion
	}
}
