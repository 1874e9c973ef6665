/*
 * Holds one apparatus's settings as flat fields plus a nested client behavior; only
 * betStructureGroupId goes through a converter, so it alone accepts non-integer JSON forms.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ApparatusInfoDto
    {
        public string description;
        public int id;
        public int status;
        public int x;
        public int y;
        public int backgroundGroupId;
        public int symbolGroupId;

        /// <summary>
        /// The converter accepts non-integer JSON forms and turns them into an int.
        /// </summary>
        [JsonConverter(typeof(AnyToIntConverter))]
        public int betStructureGroupId;

        public int defaultModule;
        public int defaultAssetWidth;
        public int defaultAssetHeight;
        public int defaultSpinDuration;
        /// <summary>
        /// Both swapping-reels flags are ints rather than bools.
        /// </summary>
        public int swappingReelsEnable;
        public int swappingReelsPersisted;

        /// <summary>
        /// Nested object that stays null when the payload omits it.
        /// </summary>
        public ClientBehaviorDto clientBehavior;
    }
}
