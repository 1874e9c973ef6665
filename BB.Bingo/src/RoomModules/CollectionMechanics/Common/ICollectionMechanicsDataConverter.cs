/*
 * Declares two mappings from the same CollectionMechanicsDto: one to the info model and one to the
 * summary model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
	public interface ICollectionMechanicsDataConverter
	{
		CollectionMechanicsInfoModel ToInfoModel(CollectionMechanicsDto dto);
		CollectionMechanicsSummaryModel ToSummaryModel(CollectionMechanicsDto dto);
	}
}
