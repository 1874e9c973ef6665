/*
 * Converts a spin frame DTO into its model. Reel stops, city progress, per-reel anticipation,
 * paylines, rewards and scattered symbols are added on top of the base model from
 * FrameConverterUtils.CreateFrameModel. The generic overload lets models derived from
 * SpinFrameModel reuse this path and then add their own fields. Null anticipation, payline and
 * reward collections become empty arrays.
 */
using System.Collections.Generic;
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class SpinFrameConverter
    {
        public static SpinFrameModel ToModel(this SpinFrameDto dto)
        {
            return dto.ToModel<SpinFrameModel>();
        }
        
        public static TModel ToModel<TModel>(this SpinFrameDto dto) where TModel : SpinFrameModel, new()
        {
            var model = FrameConverterUtils.CreateFrameModel<TModel>(dto);

            // CellGroupStops is assigned directly, with no conversion or null check.
            model.CellGroupStops = dto.cellGroupStops;
            model.CityProgress = Machine.CityProgressConverter.ToModel(dto.progression);
            // Each anticipation entry is keyed by reel id and converted by the KeyValuePair
            // overload below.
            model.Anticipation = dto.anticipation != null
                ? dto.anticipation.Select(kvp => kvp.ToModel()).ToArray()
                : Array<ReelAnticipationModel>.Empty;
            model.Paylines = dto.paylines != null
                ? dto.paylines.Select(p => p.ToModel()).ToArray()
                : Array<SpinPaylineModel>.Empty;

            model.Rewards = dto.rewards != null
                ? dto.rewards.Select(r => RewardDataConverter.ToModel(r)).ToArray()
                : Array<RewardModel>.Empty;

            // Stays null when the DTO has no scattered symbols, because that converter returns
            // null for null.
            model.ScatteredSymbols = dto.scatteredSymbols.ToModel();

            return model;
        }
        
        /// <summary>
        /// Expects a non-null Value. The key becomes ReelId, slowReel becomes the reel delay,
        /// playSound the sound name and delay the cascade delay; each symbol's animate value
        /// becomes its animation name.
        /// </summary>
        public static ReelAnticipationModel ToModel(this KeyValuePair<int, AnticipationDto> dto)
        {
            return new ReelAnticipationModel
            {
                ReelId = dto.Key,
                ReelDelay = dto.Value.slowReel,
                SoundName = dto.Value.playSound,
                CascadeDelay = dto.Value.delay,
                Symbols = dto.Value.symbols != null
                    ? dto.Value.symbols.Select(s => new AnticipationSymbolModel
                    {
                        SymbolType = s.symbolType,
                        AnimationName = s.animate,
                    }).ToArray()
                    : Array<AnticipationSymbolModel>.Empty,
            };
        }
    }
}
