/*
 * Handles access to a city by id in a view context, returning a HandleCityResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.City
{
    public interface IHandleCityAccessibleCommand
    {
        Task<HandleCityResult> ExecuteAsync(int cityId, IViewContext viewContext, CancellationToken token);
    }
}
