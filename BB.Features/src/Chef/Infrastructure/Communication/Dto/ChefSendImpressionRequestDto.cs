/*
 * Request body that sends a batch of chef impression events.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefSendImpressionRequestDto : ChefRequestDtoBase
    {
        public ChefImpressionDto[] events;
    }
}
