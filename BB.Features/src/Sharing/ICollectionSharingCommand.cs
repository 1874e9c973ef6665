/*
 * Asynchronous command that shares a city's collection, given a parent controller and the new
 * items as rewards.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;

namespace BB.Features.Sharing
{
    public interface ICollectionSharingCommand
    {
        Task ExecuteAsync(ControllerBase parent, int cityId, IEnumerable<RewardModel> newCollectionItems, Collection cityCollection);
    }
}
