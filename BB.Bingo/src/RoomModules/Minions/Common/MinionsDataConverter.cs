/*
 * Converts the minions module's server DTOs into read-only model objects. Info, round and summary
 * models all come from one MinionsDto. Card configs, progress bar updates, releases and steps each
 * come from their own DTO. A step is converted in nested layers: each card's action list goes
 * through ToActionModel, which picks a concrete action model from the action type and reads only
 * the DTO array that belongs to that type.
 */
using System;
using System.Linq;
using BB.Bingo.RoomModules.Minions.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.Common.Models.Actions;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal class MinionsDataConverter : IMinionsDataConverter
    {
        public MinionsInfoModel ToInfoModel(MinionsDto dto)
        {
            return new MinionsInfoModel(dto.skinName);
        }

        public MinionsRoundModel ToRoundModel(MinionsDto dto)
        {
            return new MinionsRoundModel(dto.isNotificationActive);
        }

        public MinionsSummaryModel ToSummaryModel(MinionsDto dto)
        {
            // If IsNullOrEmpty reports the rewards as absent, no summary is built and null is
            // returned. MinionsInfoProvider stores that null as SummaryModel, so readers must
            // check for it.
            return !dto.rewards.IsNullOrEmpty()
                ? new MinionsSummaryModel(dto.rewards.SelectArray(r => RewardDataConverter.ToModel(r)))
                : null;
        }

        public MinionsCardConfigsModel ToCardConfigModel(MinionsCardConfigsDto dto)
        {
            return new MinionsCardConfigsModel(dto.maxMinions, dto.progressBarConfigs.SelectArray(ToProgressBarConfigModel));
        }

        public MinionsProgressBarUpdateModel ToProgressBarUpdateModel(MinionsProgressBarUpdateDto dto)
        {
            return new MinionsProgressBarUpdateModel(dto.cardId, dto.amount);
        }

        public MinionsReleaseModel ToReleaseModel(MinionsReleaseDto dto)
        {
            // The DTO's amount becomes the model's ExtraAmount. The model also derives
            // IsCoolDownActive from coolDownLength.
            return new MinionsReleaseModel(dto.cardId, dto.squareIndex, dto.creatureId, dto.barSize, dto.amount,
                dto.coolDownLength);
        }

        public MinionsStepModel ToStepModel(MinionsStepDto dto)
        {
            // Select is lazy, so ToList forces every card and action to convert here. An unknown
            // action type therefore throws during this call, not later when the list is read.
            return new MinionsStepModel(dto.cards.Select(ToCardActionModel).ToList());
        }

        private static MinionsProgressBarConfigModel ToProgressBarConfigModel(MinionsProgressBarConfigDto dto)
        {
            return new MinionsProgressBarConfigModel(dto.cardId, dto.size);
        }

        private static MinionsCardActionsModel ToCardActionModel(MinionsCardActionsDto dto)
        {
            return new MinionsCardActionsModel(dto.cardId,
                dto.cardActions.Select(ToActionModel).ToList());
        }

        /// <summary>
        /// Several types share one model class. Collect and Daub both give
        /// MinionsHandleCellActionModel, read from different arrays. Move and Teleport both give
        /// MinionsMoveActionModel. The type is passed in so consumers can tell them apart. An
        /// unrecognised type throws InvalidOperationException, which aborts the whole ToStepModel
        /// call.
        /// </summary>
        private static MinionsActionModelBase ToActionModel(MinionsActionDataDto dto)
        {
            switch (dto.type)
            {
                case MinionsActionType.Tease:
                    return new MinionsTeaseActionModel(dto.type, dto.creatureIds);
                case MinionsActionType.Die:
                    return new MinionsDieActionModel(dto.type, dto.creatureIds);
                case MinionsActionType.Reward:
                    return new MinionsRewardActionModel(dto.type,
                        dto.rewardActions.SelectArray(r =>
                            new MinionsCreatureRewardModel(r.creatureId, r.rewards)));
                case MinionsActionType.Collect:
                    return new MinionsHandleCellActionModel(dto.type, dto.collectActions.SelectArray(r =>
                        new MinionsCreatureCellModel(r.creatureId, r.cellIndex)));
                case MinionsActionType.Move:
                    return new MinionsMoveActionModel(dto.type, dto.moveActions.SelectArray(r =>
                        new MinionsCreatureMoveModel(r.creatureId, r.squareIndex)));
                case MinionsActionType.Daub:
                    return new MinionsHandleCellActionModel(dto.type, dto.daubActions.SelectArray(r =>
                        new MinionsCreatureCellModel(r.creatureId, r.cellIndex)));
                case MinionsActionType.Teleport:
                    return new MinionsMoveActionModel(dto.type,
                        dto.teleportActions.SelectArray(r =>
                            new MinionsCreatureMoveModel(r.creatureId, r.squareIndex)));
                default:
                    throw new InvalidOperationException(
                        $"Trying to create unknown minions action type: {dto.type}");
            }
        }
    }
}
