/*
 * Builds a SlotCityModel from a SlotDataModel. Machine and actions are delegated to their own
 * converters, and the player state is assembled here from nested DTOs. A missing personal
 * progressive, V2 progressive, locked symbols, jackpot or free-spins-forever section gives a null
 * model. Missing promotions or collection items give empty collections.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.FreeSpinsForever.Common.Model;
using BB.Slots.Features.FreeSpinsForever.Common.Networking.Dto;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class SlotCityModelConverter
    {
        public static SlotCityModel ToModel(this SlotDataModel dto)
        {
            if (dto == null)
            {
                // Without data, machine and actions are still non-null empty models, but
                // PlayerState is not assigned.
                return new SlotCityModel
                {
                    Machine = new MachineModel(),
                    Actions = new MachineActionsModel()
                };
            }

            return new SlotCityModel
            {
                Machine = MachineModelConverter.ToModel(dto.machine),
                PlayerState = ConvertPlayerState(dto.player),
                Actions = ActionConverter.ToModel(dto.actions)
            };
        }

        private static PlayerModel ConvertPlayerState(PlayerDto dto)
        {
            if (dto == null)
            {
                // Unlike the top level, a missing player gives a null PlayerState.
                return null;
            }

            return new PlayerModel
            {
                PersonalProgressive = ConvertPersonalProgressiveInfo(dto.personalProgressive),
                PersonalProgressiveV2 = ConvertPersonalProgressiveV2Info(dto.personalProgressiveV2),
                LockedSymbols = ConvertLockedSymbolsInfo(dto.lockedSymbols),
                DefaultMinBet = dto.defaultMinBet ?? -1,
                DefaultTier = dto.defaultTier,
                GiftedSpinBet = dto.giftedSpinBet,
                GiftedSpins = dto.giftedSpins,
                PaylineCount = dto.paylineCount,
                PreviousBetTier = dto.previousBetTier ?? -1,
                ProgressionGoal = dto.progressionGoal,
                SpinRoundTotalJackpot = (int)(dto.spinRoundTotalJackpot ?? 0),
                Progression = CityProgressConverter.ToModel(dto.progression),
                IsGiftedSpinUsed = dto.giftedSpinUsed > 0,
                RecoveryTotalBet = dto.recoveryTotalBet,
                JackpotV2 = ConvertJackpot(dto.jackpot),
                RecoveryBetInterval = MachineModelConverter.ConvertBetInterval(dto.recoveryBetInterval),
                Promotions = ConvertPromotions(dto.promotions),
                EarnedCollectionItems = dto.earnedCollectionItems ?? new Dictionary<int, int>(0),
                FreeSpinsForever = ConvertFreeSpinsForeverConfiguration(dto.fsfConfiguration)
            };
        }

        private static JackpotsV2Model ConvertJackpot(JackpotsV2FrameDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            // Each missing collection is replaced by an empty one, so consumers can index without
            // null checks.
            return new JackpotsV2Model
            {
                Labels = dto.labels ?? Array<int>.Empty,
                Currency = dto.currency ?? new Dictionary<int, Dictionary<int, int>>(0),
                Eligible = dto.eligible ?? new Dictionary<int, int[]>(0),
                Values = dto.values ?? new Dictionary<int, Dictionary<int, long>>(0),
            };
        }

        private static PersonalProgressiveInfoModel ConvertPersonalProgressiveInfo(PersonalProgressivesDto dto)
        {
            // All three parts are needed, because progressives are matched to apparatus ids below.
            if (dto == null || dto.apparatus == null || dto.personalProgressive == null)
            {
                return null;
            }

            var model = new PersonalProgressiveInfoModel();

            var ppLength = dto.personalProgressive.Length;
            model.Progressives = new PersonalProgressiveModel[ppLength];
            for (var i = 0; i < ppLength; i++)
            {
                var progrDto = dto.personalProgressive[i];
                model.Progressives[i] = new PersonalProgressiveModel
                {
                    ApparatiIds = dto.apparatus.Where(kvp => kvp.Value == progrDto.id).Select(kvp => kvp.Key).ToArray(),
                    ProgressiveId = progrDto.id,
                    Goal = progrDto.goal,
                    CurrentValue = progrDto.currentValue,
                };
            }

            return model;
        }

        private static PersonalProgressiveV2InfoModel ConvertPersonalProgressiveV2Info(PersonalProgressivesV2Dto dto)
        {
            // The inner V2 object is required, while its arrays may be missing.
            if (dto == null || dto.personalProgressiveV2 == null)
            {
                return null;
            }

            var ppv2 = dto.personalProgressiveV2;
            
            return new PersonalProgressiveV2InfoModel
            {
                Level = ppv2.level,
                Achievements = ppv2.achievements ?? Array<string>.Empty,
                Rewards = ppv2.reward,
                CoveredSymbols = ppv2.coveredSymbols.IsNullOrEmpty()
                    ? Array<CoveredSymbolModel>.Empty
                    : ppv2.coveredSymbols.Select(cs => CoveredSymbolConverter.ToModel(cs)).ToArray(ppv2.coveredSymbols.Length),
                CurrentValue = ppv2.currentValue,
                Goal = ppv2.goal,
                Labels = ppv2.labels,
                Quests = ppv2.quests.IsNullOrEmpty()
                    ? Array<PersonalProgressiveQuestModel>.Empty
                    : ppv2.quests.Select(q => PersonalProgressiveQuestConverter.ToModel(q)).ToArray(ppv2.quests.Length),
                ResetValues = ppv2.resetValues
            };
        }

        private static LockedSymbolsFrameModel ConvertLockedSymbolsInfo(LockedSymbolsDto dto)
        {
            if (dto == null)
            {
                return null;
            }
            
            return LockedSymbolsFrameConverter.ToModel(dto);
        }

        private static PromotionModel ConvertPromotions(PromotionDto[] dto)
        {
            
            // Promotions is never null: null or empty input gives an empty array.
            if (dto.IsNullOrEmpty())
            {
                return new PromotionModel
                {
                    Promotions = Array<PromotionItem>.Empty
                };
            }
            
            var model = new PromotionModel
            {
                Promotions = new PromotionItem[dto.Length]
            };

            for (int i = 0; i < dto.Length; i++)
            {
                model.Promotions[i] = new PromotionItem
                {
                    Type = (Data.PromotionType)(System.Enum.IsDefined(typeof(Data.PromotionType), dto[i].type) ? dto[i].type : 0),
                    Mode = dto[i].data?.pictId ?? string.Empty
                };
            }

            return model;
        }

        private static FreeSpinsForeverModel ConvertFreeSpinsForeverConfiguration(FreeSpinsForeverConfigurationDto dto)
        {
            FreeSpinsForeverModel config = null;

            if (dto != null)
            {
                // The model is created only when the configuration is present, from its trigger
                // threshold and impression limit.
                config = new FreeSpinsForeverModel(dto.triggerThreshold, dto.poImpressionLimit);
            }

            return config;
        }
    }
}
