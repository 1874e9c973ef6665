/*
 * Empty garden spot view that can also play an unlock asynchronously.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.Models;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal interface IChefGardenEmptySpotView : IChefGardenSpotView<ChefGardenEmptySpot>
    {
        Task UnlockAsync();
    }
}
