/*
 * Symbols and views that make up a mini-game machine's assets.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameAssetsDto
    {
        public MiniGameSymbolDto[] symbols;
        public MiniGameViewDto[] views;
    }
}
