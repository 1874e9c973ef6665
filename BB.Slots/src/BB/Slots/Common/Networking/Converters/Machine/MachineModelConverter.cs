/*
 * Turns the machine description received from the server into the client's machine model. ToModel
 * is the only entry point that builds a whole machine: it hands each section of the machine
 * message to a private converter, and some of those converters call further converters for nested
 * parts (apparatus, its info and client behaviour, then cell groups and paylines). Collection
 * converters return a shared empty array for a null or empty input, so callers get non-null arrays
 * for missing lists. Single-object converters mostly return null for a missing input. No state is
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class MachineModelConverter
    {
        /// <summary>
        /// Plugin name that ConvertPlugins matches exactly; plugins with any other name are dropped
        /// from the model.
        /// </summary>
        private const string ProgressiveJackpotsPluginName = "progressiveJackpots";

        /// <summary>
        /// A null message still yields a new MachineModel rather than null, so callers can read it
        /// without a null check. Each property is filled by its own converter, and none of them
        /// depends on another's output.
        /// </summary>
        public static MachineModel ToModel(this MachineDto dto)
        {
            if (dto == null) { return new MachineModel(); }

            return new MachineModel
            {
                Apparati = ConvertApparati(dto.apparatus),
                Info = ConvertMachineInfo(dto.info),
                Assets = ConvertAssets(dto.assets),
                Symbols = ConvertSymbols(dto.symbols),
                BetIntervals = ConvertBetIntervals(dto.betIntervals),
                BetStructures = ConvertBets(dto.betStructures),
                BetStructuresV2 = ConvertBetsV2(dto.betStructuresV2),
                Backgrounds = ConvertBackgrounds(dto.backgrounds),
                SymbolTypes = ConvertSymbolTypes(dto.symbolAssets),
                Plugins = ConvertPlugins(dto.plugins),
                SwappingSymbols = ConvertSwappingSymbols(dto.swappingSymbols),
                AvailableModules = ConvertAvailableModules(dto.availableModules)
            };
        }

        /// <summary>
        /// Each module id is copied straight into the result, with no lookup or filtering, so
        /// duplicate ids in the message stay duplicated.
        /// </summary>
        private static SlotModule[] ConvertAvailableModules(ModuleDto[] modules)
        {
            return modules.IsNullOrEmpty()
                ? Array<SlotModule>.Empty
                : modules.Select(m => m.moduleId).ToArray();
        }

        /// <summary>
        /// The source array's length is passed to ToArray, since the projection yields exactly one
        /// model per swap entry.
        /// </summary>
        private static SwappingSymbolModel[] ConvertSwappingSymbols(SwappingSymbolDto[] swappingSymbols)
        {
            return swappingSymbols.IsNullOrEmpty() 
                ? Array<SwappingSymbolModel>.Empty 
                : swappingSymbols.Select(ss => new SwappingSymbolModel
                {
                    FromSymbolId = ss.fromSymbolId,
                    ReelId = ss.reelId,
                    ToSymbolId = ss.toSymbolId
                }).ToArray(swappingSymbols.Length);
        }

        /// <summary>
        /// Only progressive-jackpot plugins that carry data with at least one jackpot and at least
        /// one tier are kept. Any other plugin is skipped, so the result can be an empty array even
        /// when the input was not empty.
        /// </summary>
        private static IMachinePlugin[] ConvertPlugins(PluginDto[] plugins)
        {
            if (plugins.IsNullOrEmpty())
            {
                return Array<IMachinePlugin>.Empty;
            }

            var result = new List<IMachinePlugin>();

            foreach (var p in plugins)
            {
                // This filter repeats the emptiness checks in ConvertProgressiveJackpots and also
                // requires non-null data. As a result, that method never returns null into this
                // list.
                if (p.name == ProgressiveJackpotsPluginName &&
                    p.data != null &&
                    !p.data.jackpots.IsNullOrEmpty() &&
                    !p.data.tiers.IsNullOrEmpty())
                {
                    result.Add(ConvertProgressiveJackpots(p));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// The caller must guarantee that dto.data is non-null, because data is read before any
        /// null check. With empty jackpots or tiers the method returns null. Otherwise jackpots and
        /// tiers become two separate arrays in source order, next to the plugin's buffer value.
        /// </summary>
        private static ProgressiveJackpotPluginModel ConvertProgressiveJackpots(PluginDto dto)
        {
            if (dto.data.jackpots.IsNullOrEmpty() || dto.data.tiers.IsNullOrEmpty())
            {
                return null;
            }

            return new ProgressiveJackpotPluginModel
            {
                Buffer = dto.buffer,
                Jackpots = dto.data.jackpots.Select(j => new ProgressiveJackpotModel
                {
                    JackpotId = j.jackpotId,
                    ResetValue = j.resetValue
                }).ToArray(),
                Tiers = dto.data.tiers.Select(t => new ProgressiveJackpotTierModel
                {
                    Tier = t.tier,
                    JackpotEligibility = t.jackpotEligibility,
                    ResetMultiplier = t.resetMultiplier
                }).ToArray()
            };
        }

        /// <summary>
        /// The label and symbol type id of each entry are copied one-to-one, keeping the source
        /// order.
        /// </summary>
        private static SymbolTypeModel[] ConvertSymbolTypes(SymbolTypesDto[] dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<SymbolTypeModel>.Empty
                : dto
                    .Select(s => new SymbolTypeModel
                    {
                        Label = s.label, 
                        SymbolTypeId = s.symbolTypeId
                    })
                    .ToArray();
        }

        /// <summary>
        /// Each background keeps its own order and group ids. The array is not sorted by OrderId
        /// here, so any layering by order has to happen later.
        /// </summary>
        private static BackgroundModel[] ConvertBackgrounds(BackgroundDto[] dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<BackgroundModel>.Empty
                : dto.Select(b => new BackgroundModel
                {
                    X = b.x,
                    Y = b.y,
                    OrderId = b.orderId,
                    GroupId = b.groupId,
                    ScaleX = b.scaleX,
                    ScaleY = b.scaleY,
                    SkewX = b.skewX,
                    SkewY = b.skewY,
                    TypeId = b.backgroundTypeId,
                    Tint = b.tint
                }).ToArray();
        }

        /// <summary>
        /// Only the dictionary values are kept, and the integer keys are dropped. The resulting
        /// order follows the dictionary's enumeration order, not the keys. A null value becomes a
        /// null entry, because ConvertBetInterval returns null for it.
        /// </summary>
        private static BetIntervalModel[] ConvertBetIntervals(Dictionary<int, BetIntervalDto> dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<BetIntervalModel>.Empty
                : dto.Values.Select(ConvertBetInterval).ToArray();
        }

        /// <summary>
        /// Public so that a single bet interval can be converted on its own. The integer flag
        /// wheelRedoAvailable becomes a bool (any non-zero value is true). Missing picture id and
        /// text become empty strings, so these two string properties are never null. chestType is
        /// stored under the name RewardSubType.
        /// </summary>
        public static BetIntervalModel ConvertBetInterval(BetIntervalDto dto)
        {
            return (dto == null)
                ? null
                : new BetIntervalModel
                {
                    Id = dto.id,
                    ApparatusId = dto.apparatusId,
                    BwwBet = dto.bwwBet,
                    GroupId = dto.groupId,
                    IsWheelRedoAvailable = dto.wheelRedoAvailable != 0,
                    MaxBet = dto.maxBet,
                    MinBet = dto.minBet,
                    RewardSubType = dto.chestType,
                    PictureId = dto.pictId ?? string.Empty,
                    Step = dto.step,
                    Text = dto.text ?? string.Empty,
                    WheelsCount = dto.wheelsCount
                };
        }

        /// <summary>
        /// Each bet structure maps to one model that holds only its tier list.
        /// </summary>
        private static BetStructureModel[] ConvertBets(BetStructuresDto[] dto)
        {
            if (dto.IsNullOrEmpty())
            {
                return Array<BetStructureModel>.Empty;
            }

            return dto.Select(ConvertBetStructure).ToArray();
        }

        /// <summary>
        /// A structure with no tiers gets a shared empty tier array instead of null. The integer
        /// redoAvailable becomes a bool, where any non-zero value means redo is available.
        /// </summary>
        private static BetStructureModel ConvertBetStructure(BetStructuresDto dto)
        {
            var tiers = dto.betTiers.IsNullOrEmpty()
                ? Array<BetTierModel>.Empty
                : dto.betTiers.Select(t => new BetTierModel
                {
                    Count = t.count,
                    Tier = t.tier,
                    GroupId = t.groupId,
                    Bet = t.bet,
                    LevelScalar = t.levelScalar,
                    LevelUnlock = t.levelUnlock,
                    IsRedoAvailable = t.redoAvailable != 0
                }).ToArray();

            return new BetStructureModel
            {
                Tiers = tiers
            };
        }

        /// <summary>
        /// The order value is copied as a field and the array keeps the source order, so sorting by
        /// Order is left to the consumer.
        /// </summary>
        private static BetStructureV2Model[] ConvertBetsV2(BetStructureV2Dto[] dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<BetStructureV2Model>.Empty
                : dto.Select(s => new BetStructureV2Model
                {
                    Bet = s.bet,
                    BetIntervalId = s.betIntervalId,
                    Order = s.order
                }).ToArray();
        }

        /// <summary>
        /// The message's symbolId goes to SymbolId and its id goes to InternalId, so the two
        /// identifiers stay distinct in the model.
        /// </summary>
        private static SymbolModel[] ConvertSymbols(SymbolDto[] dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<SymbolModel>.Empty
                : dto.Select(s => new SymbolModel
                {
                    SymbolId = s.symbolId,
                    InternalId = s.id,
                    OrderId = s.orderId,
                    ReelId = s.reelId
                }).ToArray();
        }

        /// <summary>
        /// Integer flags highRoller and rotelleExclusive become bools, where non-zero means true. A
        /// missing info section yields null rather than an empty model.
        /// </summary>
        private static MachineInfoModel ConvertMachineInfo(MachineInfoDto dto)
        {
            return dto == null
                ? null
                : new MachineInfoModel
                {
                    Name = dto.name,
                    PaylineCount = dto.paylineCount,
                    BigWinMeterScale = dto.bigWinMeterScale,
                    EpicWinMeterScale = dto.epicWinMeterScale,
                    FixedBet = dto.fixedBet,
                    FixedBetBase = dto.fixedBetBase,
                    FixedBetText = dto.fixedBetText,
                    IsHighRoller = dto.highRoller != 0,
                    IsRotelleExclusive = dto.rotelleExclusive != 0,
                    MaxBet = dto.maxBet,
                    MegaWinMeterScale = dto.megaWinMeterScale,
                    SendRecentWinners = dto.sendRecentWinners,
                    ShowRecentWinners = dto.showRecentWinners,
                    Version = dto.version,
                    VersionHash = dto.versionHash,
                    XpMultiplier = dto.xpMultiplier
                };
        }

        /// <summary>
        /// A null assets section yields null. When a section is present, the result always contains
        /// a ScatterGame model, even if the message has no bonus game.
        /// </summary>
        private static AssetsModel ConvertAssets(AssetsDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            // Symbol assets fall back to an empty array when the symbols block or its data list is
            // missing. A sound id that is not positive falls back to the symbol's own id: with
            // soundId 0 and symbolId 7 the result is 7, and with soundId 3 it stays 3.
            var symbols = dto.symbols == null || dto.symbols.data.IsNullOrEmpty()
                ? Array<SymbolAssetModel>.Empty
                : dto.symbols.data.Select(d => new SymbolAssetModel
                {
                    InstanceName = d.instanceName,
                    RowSpan = d.rowSpan,
                    SoundId = 0 < d.soundId
                        ? d.soundId
                        : d.symbolId,
                    ParentSymbolId = d.parentSymbolId,
                    GroupId = d.groupId,
                    SymbolId = d.symbolId,
                    AnticipationInstanceName = d.anticipationInstanceName,
                    ColumnSpan = d.colSpan,
                    SymbolXIndex = d.symbolXIndex,
                    SymbolYIndex = d.symbolYIndex,
                    IsWild = d.isWild,
                    IsStacked = d.isStacked != 0,
                    IsRewardSymbol = d.isRewardSymbol
                }).ToArray();

            // A missing symbols block leaves Symbols null. A block that is present but has no data
            // still gives a model with the sizes and an empty Data array.
            var symbolAssets = dto.symbols == null
                ? null
                : new SymbolAssetsModel
                {
                    SymbolHeight = dto.symbols.symbolHeight,
                    SymbolWidth = dto.symbols.symbolWidth,
                    Data = symbols
                };

            // A missing bonusgame becomes type 0 through the null-conditional and coalesce, and
            // that value is cast to ScatterGameType.
            return new AssetsModel
            {
                Symbols = symbolAssets,
                ScatterGame = new ScatterGameAssetsModel {Type = (ScatterGameType) (dto.bonusgame?.type ?? 0)}
            };
        }

        private static ApparatusModel[] ConvertApparati(ApparatusDto[] dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<ApparatusModel>.Empty
                : dto.Select(ConvertApparatus).ToArray();
        }

        /// <summary>
        /// Info, cell groups and payline groups are built first. The reel id lists depend on the
        /// converted cell groups, so they can only be set after the initializer has run.
        /// </summary>
        private static ApparatusModel ConvertApparatus(ApparatusDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            var result = new ApparatusModel   
            {
                Info = ConvertApparatusInfo(dto.info),
                CellGroups = ConvertCellGroups(dto.cellGroups),
                PaylineGroups = ConvertPaylineGroups(dto.paylineGroups),
            };

            // Active reels are the distinct reel ids of the cell groups, sorted ascending. For
            // example, groups on reels 2, 0, 2, 1 give [0, 1, 2], and no cell groups give an empty
            // array.
            result.ActiveReelIds = result.CellGroups.Select(c => c.Info.ReelId).Distinct().OrderBy(i => i).ToArray();
            // An explicit reel id list from the message takes precedence. Without one, ReelIds is
            // the same array instance as ActiveReelIds.
            result.ReelIds = dto.reelsIds ?? result.ActiveReelIds;

            return result;
        }

        /// <summary>
        /// Both OrderId and CellOrderId of a payline cell are taken from cellOrderId, so they
        /// always hold the same value.
        /// </summary>
        private static PaylineGroupModel[] ConvertPaylineGroups(PaylineGroupDto[] dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<PaylineGroupModel>.Empty
                : dto.Select(g => new PaylineGroupModel
                {
                    GroupId = g.groupId,
                    Paylines = g.paylines.Select(p => new PaylineCellModel
                    {
                        OrderId = p.cellOrderId,
                        GroupId = p.groupId,
                        CellGroupId = p.cellGroupId,
                        CellOrderId = p.cellOrderId
                    }).ToArray()
                }).ToArray();
        }

        private static CellGroupModel[] ConvertCellGroups(CellGroupDto[] dto)
        {
            return dto.IsNullOrEmpty()
                ? Array<CellGroupModel>.Empty
                : dto.Select(ConvertCellGroup).ToArray();
        }

        /// <summary>
        /// A group without info gets a null Info. A group without cells gets a shared empty cell
        /// array. The integer reverseSpin becomes HasReverseSpin, where non-zero means true.
        /// </summary>
        private static CellGroupModel ConvertCellGroup(CellGroupDto dto)
        {
            var cellGroupInfo = dto.info == null
                ? null
                : new CellInfoModel
                {
                    ReelId = dto.info.reelId,
                    CellGroupId = dto.info.cellGroupId,
                    SpinDirection = dto.info.spinDirection,
                    HasReverseSpin = dto.info.reverseSpin != 0
                };
            var cells = dto.cells.IsNullOrEmpty()
                ? Array<CellModel>.Empty
                : dto.cells.Select(c => new CellModel
                {
                    Width = c.width,
                    Height = c.height,
                    X = c.x,
                    Y = c.y,
                    OrderId = c.orderId,
                    GroupId = c.groupId,
                    RectangleId = c.rectId,
                    Rotation = c.rotation
                }).ToArray();
            return new CellGroupModel {Info = cellGroupInfo, Cells = cells};
        }
        
        /// <summary>
        /// The integer fields status, swappingReelsEnable and swappingReelsPersisted become bools,
        /// where non-zero means true. The nested client behaviour is converted through
        /// ConvertClientBehavior, which may return null.
        /// </summary>
        private static ApparatusInfoModel ConvertApparatusInfo(ApparatusInfoDto dto)
        {
            return dto == null
                ? null
                : new ApparatusInfoModel
                {
                    ApparatusId = dto.id,
                    Description = dto.description,
                    BackgroundGroupId = dto.backgroundGroupId,
                    BetStructureGroupId = dto.betStructureGroupId,
                    DefaultAssetHeight = dto.defaultAssetHeight,
                    DefaultAssetWidth = dto.defaultAssetWidth,
                    DefaultModule = dto.defaultModule,
                    DefaultSpinDuration = dto.defaultSpinDuration,
                    IsInitiallyActive = dto.status != 0,
                    AreSwappingReelsEnabled = dto.swappingReelsEnable != 0,
                    AreSwappingReelsPersisted = dto.swappingReelsPersisted != 0,
                    SymbolGroupId = dto.symbolGroupId,
                    ClientBehavior = ConvertClientBehavior(dto.clientBehavior)
                };
        }

        /// <summary>
        /// A missing behaviour yields null. Otherwise the timing values are copied, with one
        /// default applied to the autospin delay. The three feature settings are either converted
        /// from the custom block or set to defaults.
        /// </summary>
        private static ClientBehaviorModel ConvertClientBehavior(ClientBehaviorDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            var converted = new ClientBehaviorModel
            {
                SpinDuration = dto.spinDuration,
                StopDelay = dto.stopDelay,
                AutospinDelay = 0 < dto.autospinDelay ? dto.autospinDelay : 1000,
                BehaviorId = dto.id,
                Description = dto.description,
                OvershootTime = dto.overshootTime,
                OvershootValue = dto.overshootValue,
                ReelDelay = dto.reelDelay,
                SnapbackTime = dto.snapbackTime,
                SpeedUp = dto.speedUp,
                SpinSpeed = dto.spinSpeed,
                TumbleSettings = ConvertTumbleSettings(dto.tumbleSettings)
            };

            // When the custom block exists, each of its settings is passed to its own converter,
            // even if that particular setting is missing from the message.
            if (dto.custom != null)
            {
                converted.PersonalProgressiveSettings = PersonalProgressiveSettingsConverter.ToModel(dto.custom.ppSettings);
                converted.LockedSymbolsSettings = LockedSymbolsSettingsConverter.ToModel(dto.custom.locked_symbols_settings);
                converted.ExpandingWildSettings = ExpandingWildSettingsConverter.ToModel(dto.custom.expandingWildsSettings);
            }
            else
            {
                // Without a custom block, the personal progressive settings get a fresh default
                // model, while locked symbols and expanding wilds get each model's shared Empty
                // instance.
                converted.PersonalProgressiveSettings = new PersonalProgressiveSettingsModel();
                converted.LockedSymbolsSettings = LockedSymbolsSettingsModel.Empty;
                converted.ExpandingWildSettings = ExpandingWildSettingsModel.Empty;
            }

            return converted;
        }

        /// <summary>
        /// A missing tumble section yields null, so code that reads TumbleSettings must handle the
        /// null case.
        /// </summary>
        private static TumbleSettingsModel ConvertTumbleSettings(TumbleSettingsDto dto)
        {
            return dto == null
                ? null
                : new TumbleSettingsModel
                {
                    Acceleration = dto.acceleration,
                    BounceDecay = dto.bounceDecay,
                    BounceGravity = dto.bounceGravity,
                    Bounciness = dto.bounciness,
                    CellDelay = dto.cellDelay,
                    ReelDelay = dto.reelDelay,
                    StartSpeed = dto.startSpeed
                };
        }
    }
}
