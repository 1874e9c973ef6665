/*
 * Extends the base handling for cook responses. After the base handler has stored the restaurant
 * data and returned Succeed, the same response is passed to each injected response processor.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Utils;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefCookCommandResultHandler<TChefResponse> : ChefApiCommandResultHandler<TChefResponse>
        where TChefResponse : ChefCookResponseDto
    {
        private readonly IChefCookResponseProcessor[] _responseProcessors;

        public ChefCookCommandResultHandler(IChefDataFacade chefDataFacade, IChefCookResponseProcessor[] responseProcessors) :
            base(chefDataFacade)
        {
            _responseProcessors = responseProcessors;
        }

        public override ChefApiCommandResult Handle(OperationResult<TChefResponse> operation)
        {
            var result = base.Handle(operation);
            // Failed, maintenance and closed results skip the processors and are returned
            // unchanged.
            if (result == ChefApiCommandResult.Succeed)
            {
                var response = operation.Result;
                _responseProcessors.ForEach(x => x.Process(response));
            }

            return result;
        }
    }
}
