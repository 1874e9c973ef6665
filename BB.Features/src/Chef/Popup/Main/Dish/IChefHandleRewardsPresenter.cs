/*
 * Declares a presenter over a ContainerNode that handles a sequence of RewardModel items
 * asynchronously. When the caller omits the lightning-mode flag, it is false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.Menu.Main.Item;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefHandleRewardsPresenter : IChefViewPresenter<ContainerNode>
    {
        Task HandleRewardsAsync(IEnumerable<RewardModel> rewards, bool isLightningModeEnabled = false);
    }
}
