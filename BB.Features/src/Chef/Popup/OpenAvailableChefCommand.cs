/*
 * Opens whichever chef restaurant is currently active, first asking the server for its id and then
 * passing that id to the open-chef command.
 */
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup
{
  internal class OpenAvailableChefCommand : IOpenAvailableChefCommand
  {
    private readonly IRequestActiveRestaurantCommand _requestActiveRestaurantCommand;
    private readonly IOpenChefCommand _openChefCommand;

    public OpenAvailableChefCommand(
      IRequestActiveRestaurantCommand requestActiveRestaurantCommand,
      IOpenChefCommand openChefCommand)
    {
      this._requestActiveRestaurantCommand = requestActiveRestaurantCommand;
      this._openChefCommand = openChefCommand;
    }

    public async Task<OperationResult<Monosyne.Unit>> ExecuteAsync(
      ControllerBase controller,
      IViewContext viewContext,
      ChefOpenSource source,
      CancellationToken token)
    {
      OperationResult<ChefGetActiveRestaurantResponseDto> activeRestaurantResponse = await this._requestActiveRestaurantCommand.ExecuteAsync(viewContext, token);
      // A cancelled token or a failed request both fall through to the failure result.
      if (!token.IsCancellationRequested && activeRestaurantResponse.IsCompleted)
      {
        int? restaurantId = activeRestaurantResponse.Result.restaurantId;
        // A response without a restaurant id means there is no active chef to open.
        if (restaurantId.HasValue)
        {
          // The open command gets no token, so cancellation is checked again once it returns.
          await this._openChefCommand.ExecuteAsync(controller, restaurantId.Value, source, viewContext);
          if (!token.IsCancellationRequested)
            return new OperationResult<Monosyne.Unit>(Monosyne.Unit.Nothing);
        }
      }
      // Parameterless result, used here for every failure path.
      return new OperationResult<Monosyne.Unit>();
    }
  }
}
