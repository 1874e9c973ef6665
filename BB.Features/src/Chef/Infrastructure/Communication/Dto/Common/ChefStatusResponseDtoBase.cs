/*
 * Common response base holding the maintenance flag and the chef status.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Common
{
    public class ChefStatusResponseDtoBase
    {
        public bool is_maintenance;
        public ChefStatus status;
    }
}
