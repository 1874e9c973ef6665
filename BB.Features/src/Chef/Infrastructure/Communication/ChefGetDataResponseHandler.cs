/*
 * Extends the chef response handling so that, once the base handler reports a successful get-data
 * response, the chef featured-dock badge type is updated from the response's top item.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using Core;
using ItemType = BB.Features.FeaturedDocks.Models.ItemType;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefGetDataResponseHandler<T> : ChefApiResponseHandler<T> where T : ChefGetDataResponseDto
    {
        private readonly ChefSession _session;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        public ChefGetDataResponseHandler(ChefSession session, IChefDataFacade chefDataFacade, IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
            : base(chefDataFacade)
        {
            _session = session;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public override ChefApiCommandResult HandleAsCommandResult(OperationResult<T> operation)
        {
            var result = base.HandleAsCommandResult(operation);

            // Success is decided by the base handler. For any other result the badge is left as it
            // was, and the base result is returned unchanged.
            if (result == ChefApiCommandResult.Succeed)
            {
                var dto = operation.Result;

                UpdateFeaturedDocksBadge(dto.featuredDockTopItem);
            }

            return result;
        }

        private void UpdateFeaturedDocksBadge(FeaturedDockTopItemDto topItemDto)
        {
            // Only the badge type derived from flag_type reaches the repository; the count values
            // go into the item but are not passed on.
            var item = new FeaturedDockTopItem(CardInfo.ToBadgeType(topItemDto.flag_type), topItemDto.new_count, 0);

            _featuredDocksBadgeDataRepository.UpdateBadgeType(ItemType.Chef, _session.Id, item.Type);
        }
    }
}
