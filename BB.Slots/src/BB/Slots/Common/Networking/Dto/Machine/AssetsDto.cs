/*
 * Holds a machine's symbol assets and its bonus game data as read from JSON; bonusgame is read
 * through its own converter instead of default mapping.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class AssetsDto
    {
        public SymbolAssetsDto symbols;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public ScatterGameDto bonusgame;
    }
}
