/*
 * Declares an extra-reward view that is filled from an ExtraDishRewardModel. Its awaitable
 * animation takes an int index and a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal interface IChefMainMenuDishExtraRewardComponent
    {
        void SetData(ExtraDishRewardModel extraDishReward);
        
        Task AnimateExtraDishRewardAsync(int index, CancellationToken cancellationToken);
    }
}
