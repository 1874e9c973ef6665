/*
 * Declares an asynchronous, cancellable source of FeaturedConfigurationModel results wrapped in
 * OperationResult, an event raised when the configuration changes, and an asynchronous call that
 * passes city models back for stats updates.
 */
using BB.Features.Facelift.UserInterface.Featured.Models;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Facelift.UserInterface.Featured.Common
{
	public interface IFeaturedConfigurationProvider
	{
		event Action ConfigurationUpdated;

		Task<OperationResult<FeaturedConfigurationModel>> GetAsync(CancellationToken token);

		Task UpdateCityStatsAsync(IReadOnlyList<FeaturedCityModel> cities, CancellationToken token);
	}
}
