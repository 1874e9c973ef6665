/*
 * Opens the tournament for a controller using city connection settings, optionally auto-loading,
 * and returns a postcard controller result.
 */
using BB.Controllers;
using BB.Features.Communication.City;
using BB.Features.Postcard;
using Core;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments
{
  public interface IOpenTournamentCommand
  {
    Task<OperationResult<PostcardControllerResult>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CityConnectionSettings connectionSettings, bool autoLoad);
  }
}
