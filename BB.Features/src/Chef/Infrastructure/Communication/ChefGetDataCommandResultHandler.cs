/*
 * Handles the get-data response as the base handler does. On Succeed, it also refreshes the
 * featured docks badge for the chef item of the current session from the response's top item.
 * Failed, maintenance and closed results leave the badge as it was.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefGetDataCommandResultHandler : ChefApiCommandResultHandler<ChefGetDataResponseDto>
    {
        /// <summary>
        /// Supplies the session id that is used as the key for the badge update.
        /// </summary>
        private readonly ChefSession _session;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        public ChefGetDataCommandResultHandler(ChefSession session, IChefDataFacade chefDataFacade,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository) : base(chefDataFacade)
        {
            _session = session;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public override ChefApiCommandResult Handle(OperationResult<ChefGetDataResponseDto> operation)
        {
            var result = base.Handle(operation);
            if (result == ChefApiCommandResult.Succeed)
            {
                var response = operation.Result;
                UpdateFeaturedDocksBadge(response.featuredDockTopItem);
            }

            return result;
        }

        /// <summary>
        /// Builds a top-item model from the DTO, with the badge type derived from flag_type, and
        /// passes only that type to the repository.
        /// </summary>
        private void UpdateFeaturedDocksBadge(BB.Features.Communication.Rewards.Dto.FeaturedDockTopItemDto topItemDto)
        {
            var topItem = new FeaturedDockTopItem(CardInfo.ToBadgeType(topItemDto.flag_type), topItemDto.new_count, 0);

            // Updating FD badge (FeaturedDockBadgeController could not be opened yet, so current screen parameters should be used)
            _featuredDocksBadgeDataRepository.UpdateBadgeType(ItemType.Chef, _session.Id, topItem.Type);
        }
    }
}
