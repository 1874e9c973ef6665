/*
 * Replaces the holder's tip models with every received tip DTO, converted by ChefTipConverter, so
 * each collect discards the previous set.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication;
using BB.Utils;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
	internal class ChefTipCollector : IRequestCollector<ChefExternalTipDto>
	{
		private readonly IChefTipHolder _chefTipHolder;

		public ChefTipCollector(IChefTipHolder chefTipHolder)
		{
			_chefTipHolder = chefTipHolder;
		}

		public void Collect(IDataEnumerator<ChefExternalTipDto> enumerator)
		{
			_chefTipHolder.TipModels = enumerator.Enumerate().SelectArray(ChefTipConverter.ToChefExternalTipModel);
		}
	}
}
