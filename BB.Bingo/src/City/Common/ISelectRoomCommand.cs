/*
 * Contract for selecting a city room from connection settings. The result reports completion,
 * cancellation, blocking, a reconnect or an expired invitation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.City.Preloader;
using BB.Controllers;
using BB.Features.Communication.City;
using BB.Features.FeaturedSystem;

namespace BB.Bingo.City.Common
{
    public interface ISelectRoomCommand
    {
        Task<SelectRoomResult> ExecuteAsync(CityConnectionSettings settings, IFeaturedSystemExpirer expirer, IViewContext viewContext, CancellationToken token);
    }
}
