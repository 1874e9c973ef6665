/*
 * Static minigame configuration: the album definition plus the pack definitions, paired with
 * progress by id.
 */
using BB.Features.PickPack.Communication.Dtos.GetData.Album;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Dtos.GetData
{
    internal class ConfigurationDto
    {
        public AlbumConfigurationDto album;
        public PackDto[] packs;
    }
}
