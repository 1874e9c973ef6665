using System;
using BB.Features.City.Models;
using BB.Features.FeaturedDocks.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// Featured dock configuration for each city type; disposable.
	/// </summary>
	public interface IFeaturedDocksConfigurationProvider : IDisposable
	{
		event Action ConfigurationUpdated;

		Task<FeaturedDockConfiguration> GetAsync(CityType type, CancellationToken token);

		/// <summary>
		/// The configuration the provider holds.
		/// </summary>
		FeaturedDocksConfiguration Get();

		/// <summary>
		/// The type of the item the bingo dock features first, once its configuration is valid.
		/// </summary>
		Task<ItemType> GetFeaturedItemTypeAsync();

		/// <summary>
		/// Forces a fresh configuration, which listeners hear about through ConfigurationUpdated.
		/// </summary>
		void ForceConfigurationUpdate();
	}
}
