/*
 * Base of the tip view variants here: a button click event, awaitable show, hide and combined
 * show-and-hide, and a call that hides the button.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.External.Tips.Common;

public interface IChefTipView : IContentView, IDisposableOwner
{
    event Action ButtonClicked;
        
    Task ShowAsync();
    Task HideAsync();
    Task ShowAndHideAsync();
        
    void HideButton();
}
