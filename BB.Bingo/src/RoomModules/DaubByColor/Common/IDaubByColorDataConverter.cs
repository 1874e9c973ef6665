/*
 * Maps daub-by-color DTOs into the models the rest of the feature uses, with one method for each
 * DTO type.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal interface IDaubByColorDataConverter
    {
        /// <summary>
        /// The info DTO comes from the authentication DTO namespace, while the other five come from
        /// this feature's own Dtos namespace.
        /// </summary>
        DaubByColorInfoModel ConvertToInfoModel(DaubByColorDto dto);

        DaubByColorCreatureConfigModel ConvertToCreatureConfigModel(DaubByColorCreatureConfigDto dto);

        DaubByColorCreatureProgressModel ConvertToCreatureProgressModel(DaubByColorCreatureProgressDto dto);

        DaubByColorCreatureReleaseModel ConvertToCreatureReleaseModel(DaubByColorCreatureReleaseDto dto);

        DaubByColorCreatureStateModel ConvertToCreatureStateModel(DaubByColorCreatureStateDto dto);

        /// <summary>
        /// The names differ here: a modifier-release DTO becomes a
        /// DaubByColorReleasedModifiersModel, which is the type that ModifierReleaseReceived
        /// carries.
        /// </summary>
        DaubByColorReleasedModifiersModel ConvertToModifierReleaseModel(DaubByColorModifierReleaseDto dto);
    }
}
