/*
 * Impression record carrying only a name.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefImpressionDto
    {
        public string name;
    }
}
