/*
 * A resource's relative path and version hash, both as strings.
 */
namespace BB.Features.Blast.Common.Communication.Dto
{
    public class BlastResourceInfoDto
    {
        public string relative_path;
        public string version_hash;
    }
}
