/*
 * Builds the island list once from account data. Each island takes its next run of city ids from
 * the static city sequence and its milestone from the milestone sequence by position. Until
 * Initialize finds island data, GetIslands returns an empty list.
 */
using System.Collections.Generic;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.StaticData;
using BB.Features.Facelift.World.Islands.Dto;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.User.Inventory;

namespace BB.Features.Facelift.World.Islands.Common
{
    public class IslandRepository : IIslandRepository, IUserSettingsInitializer
    {
        private readonly IStaticDataRepository _staticData;
        private IslandModel[] _islands;

        public IslandRepository(IStaticDataRepository staticData)
        {
            _staticData = staticData;
        }

        public IReadOnlyList<IslandModel> GetIslands()
        {
            return _islands ?? System.Array.Empty<IslandModel>();
        }
        
        public void Initialize(AccountDto account)
        {
            // If any part of the chain is null, _islands keeps its previous value, which is null
            // on first use.
            if(account.game?.map?.islands != null)
            {
                var islandsDto = account.game.map.islands;
                    _islands = new IslandModel[islandsDto.Length];
                var sequence = _staticData.BingoCitySequence;
                int sequenceOffset = 0, islandIndex = 0;
                foreach (var dto in islandsDto)
                {
                    var cities = new int[dto.capacity];
                    // Cities are taken in order across islands. With capacities 3 and 2 and the
                    // sequence [10,11,12,13,14], island 0 gets 10,11,12 and island 1 gets 13,14.
                    // If the sequence runs short, the remaining slots stay 0.
                    for(int i = 0; i < dto.capacity && sequenceOffset < sequence.Count; ++i)
                    {
                        cities[i] = sequence[sequenceOffset++];
                    }
                    // The milestone sequence needs at least one entry per island, because it is
                    // indexed by island position.
                    var milestoneId = _staticData.BingoMapMilestoneSequence[islandIndex];
                    var model = new IslandModel(islandIndex, dto.asset, dto.cloudsAsset, cities, milestoneId);
                    _islands[islandIndex++] = model;
                }
            }
        }
    }
}
