/*
 * Full minigame state returned by the server, converted into the minigame model both directly and
 * when nested in recompletion data.
 */
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.PickPack.Communication.Dtos.GetData
{
    internal class GetDataResponse : SaveUpResponseDto
    {
        public int id;
        public int maxAvailablePackId;
        public int recompletionNumber;
        public string themeName;
        public string stickersThemeName;
        /// <summary>
        /// A raw long, converted with ToDateTime during conversion.
        /// </summary>
        public long endDate;
        public InventoryDto inventory;
        public ConfigurationDto configuration;
        public PackProgressDto[] packsProgress;
        public bool showInitialPopups;
    }
}
