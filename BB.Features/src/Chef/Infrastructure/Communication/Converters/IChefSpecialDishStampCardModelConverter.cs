/*
 * Builds the special dish stamp card model from three DTOs passed together: the stamp card, the
 * special dish configuration and the user's special dish data.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
	internal interface IChefSpecialDishStampCardModelConverter
	{
		ChefSpecialDishStampCardModel Convert(ChefSpecialDishStampCardDto model,
			SpecialDishConfigDto specialDishConfig, UserSpecialDishDto specialDishDto);
	}
}
