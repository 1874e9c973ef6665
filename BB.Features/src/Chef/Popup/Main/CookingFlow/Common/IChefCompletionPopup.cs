/*
 * Shared base for chef completion popups. It is a content view yielding a Unit result, with
 * awaitable show and hide, a call to hide the share button, and a continue event carrying a
 * boolean.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Common
{
    internal interface IChefCompletionPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        public event Action<bool> ContinueButtonClicked;
        
        Task ShowAsync();
        Task HideAsync();

        void HideShareButton();
    }
}
