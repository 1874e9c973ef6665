/*
 * Builds a MiniGameModel from the server's AvailableMinigameDto. ToModel converts the bets first
 * because the tooltip is worked out from those converted bets. The other helpers each read one
 * part of game_settings or game_data. The symbol and behaviour helpers give null when the machine
 * layout, machine or assets are absent. The mobile and non-mobile behaviours come from the views
 * named "smallview" and "largeview", and the mobile spin duration is filled in only after both are
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Features.Slots.Reels;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
    public static class MiniGameModelConverter
    {
        /// <summary>
        /// The fallback value, in seconds, for a disable time that is not positive.
        /// </summary>
        private const int DefaultDisableTime = 7;

        /// <summary>
        /// Bets and their prizes must be present, or conversion throws.
        /// </summary>
        public static MiniGameModel ToModel(this AvailableMinigameDto dto)
        {
            // This is held in a local so that Bets and the tooltip calculation share the same
            // converted array.
            var bets = ConvertBets(dto.game_data.bets);

            var model = new MiniGameModel
            {
                Type = dto.minigame,
                Skin = dto.game_settings.skin.ToLowerInvariant(),
                DisableTime = ConvertDisableTime(dto.game_settings.disable_time),
                Endpoint = dto.game_settings.step_endpoint,
                Bets = bets,
                Tooltip = ConvertTooltip(dto.game_data.tooltip, bets),
                AnimationWeights = ConvertWeights(dto.game_settings.animation_weights),
                Symbols = ConvertSymbols(dto.game_settings.machine_layout),
                MobileBehaviour = ConvertBehaviour(dto.game_settings.machine_layout, "smallview"),
                NonMobileBehaviour = ConvertBehaviour(dto.game_settings.machine_layout, "largeview")
            };

            // A mobile spin duration of zero takes the non-mobile value when that view exists.
            if (model.MobileBehaviour?.SpinDuration == 0 && model.NonMobileBehaviour != null)
            {
                // For example, a smallview spinDuration of 0 with a largeview spinDuration of 1500
                // gives the mobile behaviour 1500.
                model.MobileBehaviour.SpinDuration = model.NonMobileBehaviour.SpinDuration;
            }
            
            return model;
        }

        /// <summary>
        /// Zero or negative server values fall back to 7 seconds.
        /// </summary>
        private static int ConvertDisableTime(int seconds)
        {
            if (seconds <= 0)
            {
                return DefaultDisableTime;
            }

            return seconds;
        }

        /// <summary>
        /// Weights must parse as integers, or int.Parse throws; with no weights, "anim" gets all
        /// 100.
        /// </summary>
        private static Dictionary<string, int> ConvertWeights(Dictionary<string, string> weights)
        {
            // The lookup uses the lowercased key, but a key with no substitute keeps its original
            // casing. For example, "IDLE" stays "IDLE" rather than becoming "idle".
            return weights?.ToDictionary(w =>
            {
                var state = w.Key.ToLowerInvariant();
                // Two keys that map to the same state make ToDictionary throw.
                return MiniGameConstants.StateSubstitutes.TryGetValue(state, out var newState) ? newState : w.Key;
            }, w => int.Parse(w.Value)) ?? new Dictionary<string, int> {{MiniGameConstants.DefaultSubstituteName, 100}};
        }

        private static MiniGameBetModel[] ConvertBets(MiniGameBetDto[] bets)
        {
            var result = new List<MiniGameBetModel>();
            // A null bets array throws here, while an empty one gives an empty array.
            foreach (var bet in bets)
            {
                result.Add(new MiniGameBetModel
                {
                    BetId = bet.bet_id,
                    Cost = bet.cost,
                    Currency = bet.currency,
                    Prizes = bet.prizes.Select(p => p.ToModel()).ToArray()
                });
            }

            return result.ToArray();
        }

        /// <summary>
        /// MinBet is the lowest cost of a bet that adds a new item id, so an item already seen at a
        /// dearer bet keeps the dearer cost. With no item prizes it stays int.MaxValue.
        /// </summary>
        private static MiniGameTooltipModel ConvertTooltip(MiniGameTooltipDto tooltipDto, MiniGameBetModel[] bets)
        {
            if (tooltipDto == null)
            {
                return null;
            }

            var minBet = int.MaxValue;
            var itemIds = new List<int>();

            for (var i = 0; i < bets.Length; i++)
            {
                var rewards = bets[i].Prizes;

                foreach (var rewardModel in rewards)
                {
                    // Item ids keep the order of bets and then of prizes, and repeats are skipped.
                    // For example, with bets costing 500 then 100 that both award item 7, item 7
                    // is recorded at 500 and MinBet stays 500.
                    if (rewardModel.Type.In(RewardType.Item, RewardType.CollectionItem) && !itemIds.Contains(rewardModel.ItemId))
                    {
                        itemIds.Add(rewardModel.ItemId);
                        minBet = bets[i].Cost < minBet ? bets[i].Cost : minBet;
                    }
                }
            }

            return new MiniGameTooltipModel
            {
                Text = tooltipDto.name.Replace("%d", minBet.ToCommaSeparatedString()),
                DisplayDurationS = tooltipDto.display_time,
                HtgItems = itemIds.ToArray(),
                MinBet = minBet
            };
        }

        private static ReelSymbolModel[] ConvertSymbols(MiniGameMachineLayoutDto layout)
        {
            // Each link is null-checked, so a missing layout, machine or assets leaves Symbols
            // null instead of throwing.
            var assetsDto = layout?.machine?.assets;

            return assetsDto?.symbols?.Select(s => new ReelSymbolModel()
            {
                InstanceName = s.instanceName, 
                SymbolId = s.symbolId, 
                ParentSymbolId = s.parentSymbolId,
                RowSpan = s.rowSpan,
                SoundId = s.soundId,
                YIndex = s.symbolYIndex
            }).ToArray();
        }

        private static MiniGameBehaviourModel ConvertBehaviour(MiniGameMachineLayoutDto layout, string name)
        {
            var assetsDto = layout?.machine?.assets;
            if (assetsDto == null)
            {
                return null;
            }

            // A missing view yields no behaviour.
            var viewDto = Array.Find(assetsDto.views, v => v.name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (viewDto == null)
            {
                return null;
            }

            // The settings of a matched view must be present. reelStrip is split on commas with no
            // trimming, so "1, 2" gives "1" and " 2".
            return new MiniGameBehaviourModel
            {
                AutospinDelay = viewDto.settings.autospinDelay,
                OvershootTime = viewDto.settings.overshootTime,
                OvershootValue = viewDto.settings.overshootValue,
                ReelStrip = viewDto.settings.reelStrip.Split(','),
                ReelsCount = viewDto.settings.numReels,
                SnapbackTime = viewDto.settings.snapbackTime,
                SpinDuration = viewDto.settings.spinDuration,
                SpinSpeed = viewDto.settings.spinSpeed,
                StopDelay = viewDto.settings.stopDelay,
                SymbolsCount = viewDto.settings.numSymbols
            };
        }
    }
}
