/*
 * Raw lobby and map type strings that the facelift settings processor parses.
 */
using Newtonsoft.Json;

namespace BB.Features.Facelift.Dto
{
    public class FaceliftDto
    {
        public string lobbyType;
        public string mapType;
    }
}
