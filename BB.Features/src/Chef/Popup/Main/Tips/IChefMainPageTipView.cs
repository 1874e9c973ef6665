/*
 * Clickable main-page tip view; Clicked passes the view itself, so one handler can tell several
 * tips apart.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal interface IChefMainPageTipView : IContentView, IDisposableOwner, IDisposable
    {
        event Action<IChefMainPageTipView> Clicked;

        Task ShowAsync();

        void Animate();

        Task HideAsync();
    }
}
