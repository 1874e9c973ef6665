/*
 * Config for a category set: name, secret flag and feature id.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class CategorySetConfigDto
    {
        public int id;
        public string name;
        public bool isSecret;
        public ulong featureId;
    }
}
