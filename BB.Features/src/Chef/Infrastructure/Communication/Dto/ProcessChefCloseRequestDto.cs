/*
 * Request sent on chef close, carrying a list of event ids.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ProcessChefCloseRequestDto : ChefRequestDtoBase
    {
        public int[] events;
    }
}
