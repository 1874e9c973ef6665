/*
 * Turns spin-result frame DTOs from the network into frame models. FramesConverter.ToModel is the
 * entry point: it looks up the DTO's runtime type in a static table and hands the DTO to that
 * type's converter, or builds a bare FrameModel when the type is not listed. Each per-type
 * converter starts from FrameConverterUtils.CreateFrameModel and then fills its feature fields.
 * Null collections mostly become empty arrays. Mini-game frames convert in layers: frame, then
 * scatter state, then common data, counters, items and hybrid state.
 */
namespace BB.Slots.Common.Networking.Converters.SpinResult {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Features.Models.Rewards;
    using BB.Slots.Common.Networking.Dto.SpinResult;
    using BB.Slots.Common.Networking.Models.SpinResult;
    using BB.Utils;
    using Core.Utils;
    public static class FramesConverter {
        /// <summary>
        /// Keys are exact runtime types. A subclass of a listed DTO that is not listed itself is
        /// not routed to its base type's converter; it takes the fallback path. Because each key
        /// equals the type it casts to, the downcast inside each lambda cannot fail. The table is
        /// only read after it is initialized.
        /// </summary>
        private static readonly Dictionary<Type, Func<FrameDto, FrameModel>> Conversions = new Dictionary<Type, Func<FrameDto, FrameModel>> {
                { typeof(SpinFrameDto), (FrameDto dto) => SpinFrameConverter.ToModel((SpinFrameDto)dto) },
                { typeof(BonusSpinFrameDto), (FrameDto dto) => BonusSpinFrameConverter.ToModel((BonusSpinFrameDto)dto) },
                { typeof(CheatFrameDto), (FrameDto dto) => CheatFrameConverter.ToModel((CheatFrameDto)dto) },
                { typeof(WildReelsV1FrameDto), (FrameDto dto) => WildReelsV1FrameConverter.ToModel((WildReelsV1FrameDto)dto) },
                { typeof(WildReelsV2FrameDto), (FrameDto dto) => WildReelsV2FrameConverter.ToModel((WildReelsV2FrameDto)dto) },
                { typeof(ExpandingWildFrameDto), (FrameDto dto) => ExpandingWildFrameConverter.ToModel((ExpandingWildFrameDto)dto) },
                { typeof(ReelSwapFrameDto), (FrameDto dto) => ReelSwapFrameConverter.ToModel((ReelSwapFrameDto)dto) },
                { typeof(Networking.Dto.Machine.LockedSymbolsDto), (FrameDto dto) => LockedSymbolsFrameConverter.ToModel((Networking.Dto.Machine.LockedSymbolsDto)dto) },
                { typeof(MysterySymbolFrameDto), (FrameDto dto) => MysterySymbolFrameConverter.ToModel((MysterySymbolFrameDto)dto) },
                { typeof(SuperStackFrameDto), (FrameDto dto) => SuperStackFrameConverter.ToModel((SuperStackFrameDto)dto) },
                { typeof(NudgeFrameDto), (FrameDto dto) => NudgeFrameConverter.ToModel((NudgeFrameDto)dto) },
                { typeof(PaylineFrameDto), (FrameDto dto) => PaylineFrameConverter.ToModel((PaylineFrameDto)dto) },
                { typeof(PersonalProgressiveFrameDto), (FrameDto dto) => PersonalProgressiveFrameConverter.ToModel((PersonalProgressiveFrameDto)dto) },
                { typeof(PersonalProgressiveV2FrameDto), (FrameDto dto) => PersonalProgressiveV2FrameConverter.ToModel((PersonalProgressiveV2FrameDto)dto) },
                { typeof(BigWheelFrameDto), (FrameDto dto) => BigWinWheelsFrameConverter.ToModel((BigWheelFrameDto)dto) },
                { typeof(ScatterGameFrameDto), (FrameDto dto) => ScatterGameFrameConverter.ToModel((ScatterGameFrameDto)dto) },
                { typeof(PickOptionFrameDto), (FrameDto dto) => PickOptionFrameConverter.ToModel((PickOptionFrameDto)dto) },
                { typeof(ProgressiveJackpotsFrameDto), (FrameDto dto) => ProgressiveJackpotsFrameConverter.ToModel((ProgressiveJackpotsFrameDto)dto) },
                { typeof(BonusWheelFrameDto), (FrameDto dto) => BonusWheelFrameConverter.ToModel((BonusWheelFrameDto)dto) },
                { typeof(MiniGameFrameDto), (FrameDto dto) => MiniGameFrameConverter.ToModel((MiniGameFrameDto)dto) },
                { typeof(TransferringSymbolsFrameDto), (FrameDto dto) => TransferringSymbolsFrameConverter.ToModel((TransferringSymbolsFrameDto)dto) },
                { typeof(JackpotsV2FrameDto), (FrameDto dto) => JackpotsV2FrameConverter.ToModel((JackpotsV2FrameDto)dto) },
                { typeof(RewardsV2FrameDto), (FrameDto dto) => RewardsV2FrameConverter.ToModel((RewardsV2FrameDto)dto) },
                { typeof(BlitzyTreasureFrameDto), (FrameDto dto) => BlitzyTreasureFrameConverter.ToModel((BlitzyTreasureFrameDto)dto) },
                { typeof(AnimatingReelsFrameDto), (FrameDto dto) => AnimatingReelsFrameConverter.ToModel((AnimatingReelsFrameDto)dto) }
        };
        /// <summary>
        /// This is an extension method, so it can be called on a null reference. In that case
        /// GetType throws a NullReferenceException before any lookup happens.
        /// </summary>
        public static FrameModel ToModel(this FrameDto dto) {
            var type = dto.GetType();
            if (Conversions.TryGetValue(type, out var converter)) {
                return converter.Invoke(dto);
            }
            // Unlisted frame types keep only the id, name and apparatus. Any type-specific data on
            // the DTO is dropped.
            return new FrameModel {
                    FrameId = dto.id,
                    Name = dto.name,
                    ApparatusId = dto.apparatus
            };
        }
    }
    public static class JackpotsV2FrameConverter {
        public static FrameModel ToModel(this JackpotsV2FrameDto dto) {
            var model = FrameConverterUtils.CreateFrameModel<JackpotsV2FrameModel>(dto);
            model.JackpotsV2Model = new JackpotsV2Model {
                    Labels = dto.labels,
                    Currency = dto.currency,
                    Eligible = dto.eligible,
                    Values = dto.values,
                    WinningJackpots = dto.winningJackpots ?? new Dictionary<int, long>()
            };
            return model;
        }
    }
    public static class LockedSymbolsFrameConverter {
        public static LockedSymbolsFrameModel ToModel(this Networking.Dto.Machine.LockedSymbolsDto dto) {
            var model = FrameConverterUtils.CreateFrameModel<LockedSymbolsFrameModel>(dto);
            // Each locked position becomes a LockedPositionModel built from its symbol, group and
            // order ids, keeping the source order. A null list yields an empty array rather than
            // null.
            if (dto.lockedPositions != null) {
                model.LockedPositions = dto.lockedPositions.Select(p => new LockedPositionModel(p.symbolId, p.groupId, p.orderId)).ToArray();
            } else {
                model.LockedPositions = Array<LockedPositionModel>.Empty;
            }

            return model;
        }
    }
    public static class MiniGameCommonDataConverter {
        public static MiniGameCommonDataModel ToModel(this MiniGameCommonDataDto dto) {
            // A null DTO gives a default-constructed model, not null. Counter data below does the
            // opposite and returns null for a null DTO.
            if (dto == null) {return new MiniGameCommonDataModel();}
            return new MiniGameCommonDataModel {
                    Picks = dto.picks,
                    FreeSpins = dto.freespins,
                    Multiplier = dto.multiplier,
                    StartCoins = dto.startCoins,
                    TotalBet = dto.totalBet,
                    Stage = dto.stage,
                    StageCount = dto.stageCount,
                    Counters = dto.counters.IsNullOrEmpty() ? Array<MiniGameCounterModel>.Empty : ArrayUtils.ConvertArray(dto.counters, (c => c.ToModel()))
            };
        }

        /// <summary>
        /// Expects a non-null counter. Its data may be null, which leaves Data null.
        /// </summary>
        public static MiniGameCounterModel ToModel(this MiniGameCounterDto dto) {
            return new MiniGameCounterModel {
                    Label = dto.label,
                    Type = dto.type,
                    Data = dto.data.ToModel()
            };
        }

        public static MiniGameCounterDataModel ToModel(this MiniGameCounterDataDto dto) {
            if (dto == null) {return null;}
            return new MiniGameCounterDataModel {
                    Value = dto.value
            };
        }
    }
    public static class MiniGameFrameConverter {
        public static MiniGameFrameModel ToModel(this MiniGameFrameDto dto) {
            var model = FrameConverterUtils.CreateFrameModel<MiniGameFrameModel>(dto);
            model.ScatterState = ConvertScatterState(dto.scatterState);
            // Each reward goes through the rewards feature's RewardDataConverter. A null rewards
            // array becomes an empty one.
            model.Rewards = dto.rewards != null ? ArrayUtils.ConvertArray(dto.rewards, (r => BB.Features.Rewards.Converters.RewardDataConverter.ToModel(r))) : Array<RewardModel>.Empty;
            return model;
        }

        /// <summary>
        /// A null scatter state leaves the frame's ScatterState null. HybridState is built from
        /// this same DTO, so a non-null state always carries a hybrid view next to the common data
        /// and items.
        /// </summary>
        private static MiniGameStateModel ConvertScatterState(MiniGameStateDto dto) {
            if (dto == null) {return null;}
            return new MiniGameStateModel {
                    IsCompleted = dto.isCompleted,
                    BonusGameIndex = dto.bonusGameIndex,
                    CommonData = dto.commonData.ToModel(),
                    Items = dto.items != null ? ArrayUtils.ConvertArray(dto.items, (r => r.ToModel())) : Array<MiniGameItemModel>.Empty,
                    HybridState = ConvertHybridState(dto)
            };
        }

        /// <summary>
        /// Reads the pick-game fields of the same state DTO: stage, bets, cheat flag, completion
        /// and persistence counts. Counters and rewards are taken over as they are, not converted.
        /// Unclaimed and uncovered pick items go through FrameConverterUtils, and a null array
        /// becomes empty.
        /// </summary>
        private static HybridStateModel ConvertHybridState(MiniGameStateDto dto) {
            if (dto == null) {return null;}
            return new HybridStateModel {
                    IsCompleted = dto.isCompleted,
                    CurrentStage = dto.currentPickGameStage,
                    Bet = dto.bet,
                    TotalBet = dto.totalBet,
                    AreCheatsEnabled = dto.cheatsEnabled,
                    CompletionsCount = dto.completionCount,
                    PersistenceCount = dto.scatterPersistenceCount,
                    Counters = dto.counters,
                    Rewards = dto.rewards,
                    PickGameTypeId = dto.pickGameTypeId,
                    UnclaimedStages = dto.unclaimedPickGameItems != null ? ArrayUtils.ConvertArray(dto.unclaimedPickGameItems, FrameConverterUtils.ConvertScatterStage) : Array<ScatterStageModel>.Empty,
                    UncoveredItems = dto.uncoveredPickGameItems != null ? ArrayUtils.ConvertArray(dto.uncoveredPickGameItems, FrameConverterUtils.ConvertScatterField) : Array<ScatterFieldModel>.Empty,
            };
        }
    }
    public static class MiniGameItemConverter {
        /// <summary>
        /// Expects a non-null item DTO. Its data is converted by the private overload below, which
        /// resolves ahead of other ToModel extensions because it matches MiniGameItemDataDto
        /// exactly.
        /// </summary>
        public static MiniGameItemModel ToModel(this MiniGameItemDto dto) {
            return new MiniGameItemModel {
                    IsDone = dto.done,
                    IsLastItem = dto.isLastItem,
                    Type = dto.type,
                    StageIndex = dto.stageIndex,
                    Data = dto.data.ToModel()
            };
        }

        /// <summary>
        /// Expects non-null data, because every field is read without a null branch.
        /// TotalSpinsCount is filled from the DTO's bonus field.
        /// </summary>
        private static MiniGameItemDataModel ToModel(this MiniGameItemDataDto dto) {
            return new MiniGameItemDataModel {
                    BgState = dto.bgState,
                    Multiplier = dto.multiplier,
                    CollectionId = dto.collectionId,
                    ExtraPicks = dto.extraPicks,
                    Amount = dto.amount,
                    TotalSpinsCount = dto.bonus,
                    Label = dto.label
            };
        }
    }
    public static class MysterySymbolFrameConverter {
        public static MysterySymbolFrameModel ToModel(this MysterySymbolFrameDto dto) {
            var model = FrameConverterUtils.CreateFrameModel<MysterySymbolFrameModel>(dto);
            // Each entry maps its id to SymbolId and keeps its referenceSymbolId, in the source
            // order. A null list becomes an empty array.
            model.ReferenceSymbols = dto.referenceSymbols != null ? dto.referenceSymbols.Select(r => new ReferenceSymbolModel {
                    SymbolId = r.id,
                    ReferenceSymbolId = r.referenceSymbolId
            }).ToArray() : Array<ReferenceSymbolModel>.Empty;
            return model;
        }
    }
    public static class PaylineFrameConverter {
        public static PaylineFrameModel ToModel(this PaylineFrameDto dto) {
            var model = FrameConverterUtils.CreateFrameModel<PaylineFrameModel>(dto);
            // Scattered symbols are converted unconditionally. Paylines and rewards are converted
            // per element, and null arrays become empty.
            model.ScatteredSymbols = ScatteredSymbolsConverter.ToModel(dto.scatteredSymbols);
            model.Paylines = dto.paylines != null ? dto.paylines.Select(p => SpinPaylineConverter.ToModel(p)).ToArray() : Array<SpinPaylineModel>.Empty;
            model.Rewards = dto.rewards != null ? dto.rewards.Select(r => BB.Features.Rewards.Converters.RewardDataConverter.ToModel(r)).ToArray() : Array<RewardModel>.Empty;
            return model;
        }
    }
    public static class PersonalProgressiveFrameConverter {
        public static PersonalProgressiveFrameModel ToModel(this PersonalProgressiveFrameDto dto) {
            var model = FrameConverterUtils.CreateFrameModel<PersonalProgressiveFrameModel>(dto);
            model.CoinValue = dto.coinValue;
            model.OverlayBonusSymbolsCount = dto.overlayBonusSymbolsCount;
            model.SymbolId = dto.symbolId;
            // Overlay reels are paired with cellGroupStops by index. For example, overlay reels
            // [A, B] with stops [4, 7] give A stop 4 and B stop 7. If either array is null, the
            // result is empty. The stops array must be at least as long as overlayReels, or
            // ToArray throws an IndexOutOfRangeException.
            model.OverlayReels = dto.overlayReels != null && dto.cellGroupStops != null ? dto.overlayReels.Select((r, i) => new ReelSwapModel {
                    ReelId = r.reelId,
                    CellGroupId = r.cellGroupId,
                    StopIndex = dto.cellGroupStops[i]
            }).ToArray() : Array<ReelSwapModel>.Empty;
            return model;
        }
    }
}
