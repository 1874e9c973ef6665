/*
 * Loads a city by id under a controller, as an awaitable call.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.City
{
    public interface ILoadCityCommand
    {
        Task ExecuteAsync(ControllerBase controller, int cityId);
    }
}
