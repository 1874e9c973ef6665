/*
 * Public dock view that renders an Item, shows mission progress from a mission model, and raises
 * the same two events as IChefDockIconWrapper.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Chef.External.FeaturedDocks.View
{
    public interface IChefDockView : IContentView
    {
        event Action CountdownStopped;
        event Action ViewUpdated;
        void Update(Item item);
        Task ShowMissionProgressAsync(ChefMissionModel model);
    }
}
