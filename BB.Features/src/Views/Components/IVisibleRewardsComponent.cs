/*
 * Rewards component that can also be shown or hidden, unanimated by default, or awaited.
 */
using System.Threading.Tasks;

namespace BB.Features.Views.Components
{
    public interface IVisibleRewardsComponent : IRewardsComponent
    {
        void Show(bool animate = false);

        Task ShowAsync();

        void Hide(bool animate = false);

        Task HideAsync();
    }
}
