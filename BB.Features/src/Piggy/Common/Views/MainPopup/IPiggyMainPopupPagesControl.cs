/*
 * Exposes the pages container and awaitable steps that open, delay and close the info pages.
 */
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyMainPopupPagesControl
    {
        ContainerNode PagesContainer { get; }
        Task OpenInfoAsync();
        Task DelayInfoAsync();
        Task CloseInfoAsync();
    }
}
