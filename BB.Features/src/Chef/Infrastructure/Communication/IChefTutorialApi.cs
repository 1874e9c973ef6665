/*
 * Declares the tutorial server call, which sends an impression string for a chef and returns its
 * response DTO.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefTutorialApi
	{
		Task<TutorialImpressionResponseDto> TutorialImpressionAsync(int chefId, string impression);
	}
}
