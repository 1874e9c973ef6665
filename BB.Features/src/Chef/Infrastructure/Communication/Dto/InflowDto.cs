/*
 * Inflow entry: a name and whether it is enabled.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class InflowDto
    {
        public string name;
        public bool enabled;
    }
}
