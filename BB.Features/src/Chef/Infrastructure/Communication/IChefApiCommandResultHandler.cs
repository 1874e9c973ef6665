/*
 * Handler contract that maps an operation result of a chef response DTO type to a
 * ChefApiCommandResult.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication {
    internal interface IChefApiCommandResultHandler<TChefResponse> where TChefResponse : ChefResponseDtoBase {
        ChefApiCommandResult Handle(OperationResult<TChefResponse> result);
    }
}
