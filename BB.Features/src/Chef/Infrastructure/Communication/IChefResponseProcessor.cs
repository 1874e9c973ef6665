/*
 * Declares a step that consumes any chef response DTO deriving from the common response base.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefResponseProcessor
	{
		void Process(ChefResponseDtoBase response);
	}
}
