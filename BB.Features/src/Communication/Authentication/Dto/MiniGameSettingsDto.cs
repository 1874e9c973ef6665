/*
 * Mini-game settings: skin, timing values, header texts, a step endpoint string, animation weights
 * and the machine layout. Timings are plain integers with no unit shown.
 */
using System.Collections.Generic;
using BB.Features.Communication.Converters;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameSettingsDto
    {
        public string skin;
        public int disable_time;
        public int fade_time;
        public int min_seconds_to_play;
        public int shake_duration;
        public string action;
        public string header;
        public string subheader;
        public string step_endpoint;
        /// <summary>
        /// Weights arrive as strings keyed by string, so any numeric use needs parsing by the
        /// caller.
        /// </summary>
        public Dictionary<string, string> animation_weights;
        /// <summary>
        /// The layout is produced by MachineLayoutConverter instead of default object mapping.
        /// </summary>
        [JsonConverter(typeof(MachineLayoutConverter))]
        public MiniGameMachineLayoutDto machine_layout;
    }
}
