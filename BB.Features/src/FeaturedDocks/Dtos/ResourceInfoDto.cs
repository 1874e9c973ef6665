/*
 * Server payload naming a resource by its relative path and version hash.
 */
namespace BB.Features.FeaturedDocks.Dtos
{
    public class ResourceInfoDto
    {
        public string relative_path;
        public string version_hash;
    }
}
