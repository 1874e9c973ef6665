/*
 * Decides from dynamic config whether a city forces an app update, and shows the update popup with
 * the UpdateToPlay type through the injected command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using Core.Utils;
using DynamicConfig;

namespace BB.Features.City
{
    using ErrorHandling;
    
    /// <summary>
    /// The <see cref="ICityForceUpdateChecker"/> implementation
    /// </summary>
    class CityForceUpdateChecker : ICityForceUpdateChecker
    {
        private readonly IShowUpdatePopupCommand _showUpdatePopupCommand;
        private readonly int[] _citiesWithForceUpdate;

        public CityForceUpdateChecker(
            IDynamicConfig dynamicConfig,
            IShowUpdatePopupCommand showUpdatePopupCommand)
        {
            _showUpdatePopupCommand = showUpdatePopupCommand;
            // The id list is read once here, and a missing key leaves an empty array, so no city
            // forces an update. Cast<int> unboxes each entry, so every entry must be a boxed int
            // or construction throws.
            _citiesWithForceUpdate = dynamicConfig.TryGet<List<object>>(
                "temporary:cities_with_force_update",
                    out var citiesId)
                ? citiesId.Cast<int>().ToArray()
                : Array<int>.Empty;
        }

        /// <inheritdoc />
        public bool NeedForceUpdateForCity(int cityId) =>
            Array.IndexOf(_citiesWithForceUpdate, cityId) >= 0;

        /// <inheritdoc />
        public Task ShowUpdatePopupAsync(IViewContext viewContext, CancellationToken token) =>
            _showUpdatePopupCommand.ExecuteAsync(viewContext, token, UpdatePopupType.UpdateToPlay);
    }
}
