/*
 * Adds cook-specific post-processing on top of the API handler: the base call checks the status
 * and stores the data through the facade first, then each injected processor receives the same
 * response.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefCookResponseHandler<T> : ChefApiResponseHandler<T> where T : ChefCookResponseDto
    {
        private readonly IChefCookResponseProcessor[] _responseProcessors;

        public ChefCookResponseHandler(IChefDataFacade chefDataFacade, IChefCookResponseProcessor[] responseProcessors)
            : base(chefDataFacade)
        {
            _responseProcessors = responseProcessors;
        }

        public override ChefApiCommandResult HandleAsCommandResult(Core.OperationResult<T> operation)
        {
            ChefApiCommandResult result = base.HandleAsCommandResult(operation);
            // Processors run only on Succeed; maintenance, closed and failed results skip them
            // entirely.
            if (result == ChefApiCommandResult.Succeed)
            {
                T response = operation.Result;
                _responseProcessors.ForEach(x => x.Process(response));
            }

            return result;
        }
    }
}
