/*
 * One machine symbol: instance name, ids, sound id, parent symbol id, row span and vertical index.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameSymbolDto
    {
        public string instanceName;
        public int symbolId;
        public int soundId;
        public int parentSymbolId;
        public int rowSpan;
        public int symbolYIndex;
    }
}
