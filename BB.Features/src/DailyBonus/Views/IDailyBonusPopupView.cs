/*
 * The daily bonus popup. It has a content holder and async switches between the collect, wheel and
 * paid wheel displays, plus toggles for the close button.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Views
{
    public interface IDailyBonusPopupView : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        ContainerNode ContentHolder { get; }
        Task ShowCollectAsync();
        Task ShowWheelAsync();
        Task ShowPaidWheelAsync();
        /// <summary>
        /// A dedicated transition from the wheel to the paid wheel, in addition to the plain
        /// switches.
        /// </summary>
        Task WheelToPaidWheelTransitionAsync();
        Task HideAsync();
        void WithoutCloseButton();
        void WithCloseButton();
    }
}
