/*
 * Turns the mode's server DTOs into model objects. The public methods map top-level payloads such
 * as info, creature config, progress, release, state and released modifiers. They share private
 * helpers for nested parts, so every cell in any payload becomes the same card-and-square model.
 * Modifier strings are mapped to BingoModifiers through one lookup. No state is kept between
 * calls.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal class DaubByColorDataConverter : IDaubByColorDataConverter
    {
        public DaubByColorInfoModel ConvertToInfoModel(DaubByColorDto dto)
        {
            // The settings DTO is converted through its own helper, and only its
            // isAdditionalWidget flag is carried into the info model.
            return new DaubByColorInfoModel(dto.skinName, ConvertToSettingsModel(dto.settings));
        }
        public DaubByColorCreatureConfigModel ConvertToCreatureConfigModel(DaubByColorCreatureConfigDto dto)
        {
            return new DaubByColorCreatureConfigModel(dto.creatureTypeId, dto.creatureId, dto.fillRate);
        }
        public DaubByColorCreatureProgressModel ConvertToCreatureProgressModel(DaubByColorCreatureProgressDto dto)
        {
            // Each entry in daubedCells becomes a daub model that pairs the DTO's typeId with a
            // converted cell.
            return new DaubByColorCreatureProgressModel(dto.creatureTypeId, dto.creatureId, dto.fillRate,
                dto.nextCreatureTypeId, dto.nextCreatureId, dto.daubedCells.SelectArray(ConvertToDaubModel));
        }
        public DaubByColorCreatureReleaseModel ConvertToCreatureReleaseModel(DaubByColorCreatureReleaseDto dto)
        {
            // Each modified cell is converted with ConvertToModifierModel, so its modifier string
            // goes through ConvertToBingoModifier.
            return new DaubByColorCreatureReleaseModel(dto.creatureTypeId, dto.creatureId, dto.nextCreatureTypeId, dto.modifiedCells.SelectArray(ConvertToModifierModel));
        }
        public DaubByColorCreatureStateModel ConvertToCreatureStateModel(DaubByColorCreatureStateDto dto)
        {
            // The state's cells are plain card and square pairs, so they are converted straight to
            // cell models without a type or modifier.
            return new DaubByColorCreatureStateModel(dto.stateId, dto.creatureId, dto.creatureTypeId, dto.cells.SelectArray(ConvertToDaubedCellModel));
        }
        public DaubByColorReleasedModifiersModel ConvertToModifierReleaseModel(DaubByColorModifierReleaseDto dto)
        {
            // Each released modifier keeps its own cell, the list of cells it affected, and the
            // daub type id.
            return new DaubByColorReleasedModifiersModel(dto.releasedModifiers.SelectArray(ConvertToReleasedModifierModel));
        }
        private static DaubByColorDaubModel ConvertToDaubModel(DaubByColorDaubDto dto)
        {
            return new DaubByColorDaubModel(dto.typeId, ConvertToDaubedCellModel(dto.cell));
        }

        private static DaubByColorDaubedCellModel ConvertToDaubedCellModel(DaubByColorDaubedCellDto dto)
        {
            return new DaubByColorDaubedCellModel(dto.cardId, dto.squareId);
        }
        private static DaubByColorModifierModel ConvertToModifierModel(DaubByColorModifiedCellDto dto)
        {
            return new DaubByColorModifierModel(ConvertToBingoModifier(dto.modifier), ConvertToDaubedCellModel(dto.cell));
        }

        private static DaubByColorSettingsModel ConvertToSettingsModel(DaubByColorSettingsDto dto)
        {
            return new DaubByColorSettingsModel(dto.isAdditionalWidget);
        }

        private static DaubByColorReleasedModifierModel ConvertToReleasedModifierModel(DaubByColorReleasedModifierDto dto)
        {
            // modifierCell and every entry of affectedCells are converted with the same cell
            // helper, so both sides compare by CardId and SquareId.
            return new DaubByColorReleasedModifierModel(ConvertToBingoModifier(dto.modifier), ConvertToDaubedCellModel(dto.modifierCell),
                dto.affectedCells.SelectArray(ConvertToDaubedCellModel), dto.daubTypeId);
        }

        private static BingoModifiers ConvertToBingoModifier(string modifier)
        {
            // A null modifier string means the plain DaubByColor modifier. Any other string is
            // looked up as a key in BingoCardsConstants.BingoModifiersMap.
            return modifier == null ? BingoModifiers.DaubByColor : BingoCardsConstants.BingoModifiersMap[modifier];
        }
    }
}
