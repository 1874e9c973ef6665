/*
 * Declares conversions from transfer objects into merge models. The authentication MergeDto,
 * aliased as DtosMergeDto, becomes the info model. The panel config and progress DTOs become their
 * matching models.
 */
using BB.Bingo.RoomModules.Merge.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Merge.Common.Models;
using DtosMergeDto = BB.Features.Communication.Authentication.Dto.MergeDto;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal interface IMergeDataConverter
    {
        MergeInfoModel ToInfoModel(DtosMergeDto dto);

        MergePanelConfigModel ToPanelConfigModel(MergePanelConfigDto dto);

        MergeProgressModel ToProgressModel(MergeProgressDto dto);
    }
}
