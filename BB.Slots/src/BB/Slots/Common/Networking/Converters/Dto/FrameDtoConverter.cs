/*
 * Turns a JSON array of frame objects into a FrameDto array in the same order. Each element's
 * numeric id, read as a SlotModule, picks the concrete DTO type from FrameTypes, and the element's
 * data object is deserialized into that type. The name, apparatus and id header fields are then
 * copied onto the result.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication.Converters;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Slots.Common.Networking.Converters.Dto
{
    public class FrameDtoConverter : ReadOnlyJsonConverter
    {
        /// <summary>
        /// Maps each module to the DTO type for its data payload. Some modules share a type:
        /// SuperStack and SuperStackV2, and ScatterGame and MemoryScatterGame. An id not listed
        /// here still produces a frame, just without payload fields.
        /// </summary>
        private static readonly Dictionary<SlotModule, Type> FrameTypes = new Dictionary<SlotModule, Type>
        {
            {SlotModule.Spin, typeof(SpinFrameDto)},
            {SlotModule.Cheat, typeof(CheatFrameDto)},
            {SlotModule.Payline, typeof(PaylineFrameDto)},
            {SlotModule.MysterySymbols, typeof(MysterySymbolFrameDto)},
            {SlotModule.SuperStack, typeof(SuperStackFrameDto)},
            {SlotModule.SuperStackV2, typeof(SuperStackFrameDto)},
            {SlotModule.ScatterGame, typeof(ScatterGameFrameDto)},
            {SlotModule.BonusSpin, typeof(BonusSpinFrameDto)},
            {SlotModule.BigWheel, typeof(BigWheelFrameDto)},
            {SlotModule.Reelswap, typeof(ReelSwapFrameDto)},
            {SlotModule.MemoryScatterGame, typeof(ScatterGameFrameDto)},
            {SlotModule.PickFreeSpins, typeof(PickOptionFrameDto)},
            {SlotModule.PersonalProgressive, typeof(PersonalProgressiveFrameDto)},
            {SlotModule.PersonalProgressiveV2, typeof(PersonalProgressiveV2FrameDto)},
            {SlotModule.WildReelsV1, typeof(WildReelsV1FrameDto)},
            {SlotModule.WildReelsV2, typeof(WildReelsV2FrameDto)},
            {SlotModule.AnimatingReels, typeof(AnimatingReelsFrameDto)},
            {SlotModule.ExpandingWild, typeof(ExpandingWildFrameDto)},
            {SlotModule.LockedSymbols, typeof(LockedSymbolsDto)},
            {SlotModule.Jackpots, typeof(ProgressiveJackpotsFrameDto)},
            {SlotModule.BonusWheel, typeof(BonusWheelFrameDto)},
            {SlotModule.Nudge, typeof(NudgeFrameDto)},
            {SlotModule.MiniGame, typeof(MiniGameFrameDto)},
            {SlotModule.JackpotsV2, typeof(JackpotsV2FrameDto)},
            {SlotModule.RewardsV2, typeof(RewardsV2FrameDto)},
            {SlotModule.TransferringSymbols, typeof(TransferringSymbolsFrameDto)},
            {SlotModule.BlitzyTreasure, typeof(BlitzyTreasureFrameDto)},
        };

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jArray = JArray.Load(reader);
            var framesDto = new FrameDto[jArray.Count];

            for (var i = 0; i < jArray.Count; i++)
            {
                framesDto[i] = GetFrame((JObject)jArray[i]);
            }

            return framesDto;
        }

        private static FrameDto GetFrame(JObject obj)
        {
            // For a mapped id, data must be an object, because it is converted directly.
            var framePayData = obj.Value<JObject>("data");
            var frameName = obj.Value<string>("name");
            var frameReelId = obj.Value<int>("apparatus");
            var frameId = obj.Value<int>("id");

            // An unknown id falls back to a bare FrameDto. For a mapped id, ToObject(Type)
            // deserializes with a default serializer, not the one passed to ReadJson.
            var frameDto = FrameTypes.TryGetValue((SlotModule)frameId, out var frameType)
                ? (FrameDto)framePayData.ToObject(frameType)
                : new FrameDto();

            // The header values are assigned after deserialization, so they win over any
            // same-named fields inside data.
            frameDto.id = frameId;
            frameDto.name = frameName;
            frameDto.apparatus = frameReelId;

            return frameDto;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(FrameDto[]);
        }
    }
}
