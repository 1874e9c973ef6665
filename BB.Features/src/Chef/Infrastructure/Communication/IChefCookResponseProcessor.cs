/*
 * Declares a single step that consumes a cook response DTO and returns nothing.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefCookResponseProcessor
	{
		void Process(ChefCookResponseDto response);
	}
}
