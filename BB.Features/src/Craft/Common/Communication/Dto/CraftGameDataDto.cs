/*
 * Game id, theme and optional expiry time, which CraftConverter maps to CraftGameDataModel.
 */
namespace BB.Features.Craft.Common.Communication.Dto
{
    public class CraftGameDataDto
    {
        public int gameId;
        public string themeName;
        public long? expirationTime;
    }
}
