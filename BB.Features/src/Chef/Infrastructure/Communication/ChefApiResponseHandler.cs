/*
 * Extends the base status check so that a successful command result also stores the response
 * payload through the data facade. Failed, maintenance and closed outcomes leave the facade
 * untouched and are returned unchanged.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefApiResponseHandler<T> : ChefBaseResponseHandler<T> where T : ChefResponseDtoBase
    {
        private readonly IChefDataFacade _chefDataFacade;

        public ChefApiResponseHandler(IChefDataFacade chefDataFacade)
        {
            _chefDataFacade = chefDataFacade;
        }

        public override ChefApiCommandResult HandleAsCommandResult(Core.OperationResult<T> operation)
        {
            ChefApiCommandResult result = base.HandleAsCommandResult(operation);
            if (result == ChefApiCommandResult.Succeed)
                _chefDataFacade.SetRestaurantData(operation.Result);

            return result;
        }
    }
}
