/*
 * Tier level up popup. Setup takes a tier id and whether sharing is supported, show and hide are
 * awaitable, and the continue event carries a boolean.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp
{
    internal interface IChefTierLevelUpPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        public event Action<bool> ContinueButtonClicked;
        
        void Setup(int tierId, bool isShareSupported);
        Task ShowAsync();
        Task HideAsync();
    }
}
