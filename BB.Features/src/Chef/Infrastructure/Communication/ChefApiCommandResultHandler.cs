/*
 * Maps the outcome of a chef API call to a ChefApiCommandResult, and stores the response in the
 * chef data facade only when the call completed, the server is not in maintenance and the chef
 * status is not Closed.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefApiCommandResultHandler<TChefResponse> : IChefApiCommandResultHandler<TChefResponse>
        where TChefResponse : ChefResponseDtoBase
    {
        private readonly IChefDataFacade _chefDataFacade;

        public ChefApiCommandResultHandler(IChefDataFacade chefDataFacade)
        {
            _chefDataFacade = chefDataFacade;
        }

        public virtual ChefApiCommandResult Handle(OperationResult<TChefResponse> operation)
        {
            // The checks run in this order, so an incomplete operation wins over maintenance, and
            // maintenance wins over Closed; none of these paths store data.
            if (!operation.IsCompleted)
            {
                return ChefApiCommandResult.Failed;
            }

            var chefResponse = operation.Result;
            if (chefResponse.is_maintenance)
            {
                return ChefApiCommandResult.Maintenance;
            }

            if (chefResponse.status == ChefStatus.Closed)
            {
                return ChefApiCommandResult.Closed;
            }

            _chefDataFacade.SetRestaurantData(chefResponse);
            return ChefApiCommandResult.Succeed;
        }
    }
}
