/*
 * Declares an asynchronous, cancellable load of a city's assets by city id and city type. Progress
 * is reported through a float callback, the work runs within a view context, and the task ends
 * with a boolean outcome.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.City.Models;

namespace BB.Features.City.LoadAssets
{
    public interface ILoadCityAssetsCommand
    {
        Task<bool> ExecuteAsync(int cityId, CityType cityType, Action<float> progressChangedDelegate, IViewContext viewContext, CancellationToken token);
    }
}
