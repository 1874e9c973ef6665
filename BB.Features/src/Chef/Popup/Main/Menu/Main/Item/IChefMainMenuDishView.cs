/*
 * Declares a scrollable main menu dish view that owns disposables and raises two int-carrying
 * events. Four setters take an int order for light swipes and the ready or make-first-time states.
 * It also offers a direct click and a highlight that returns an IDisposable the caller owns.
 */
using System;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Assets;
using Monosyne.MVC;
using BB.MonosyneExt.Scene.Renderers;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal interface IChefMainMenuDishView : IChefMenuDishViewBase, IContentView, IDisposableOwner, IScrollItem
    {
        event Action<int> InfoClicked;
        event Action<int> MissingIngredientIndicationShowed;
        
        /// <summary>
        /// Each light-swipe and state setter takes an int order argument.
        /// </summary>
        void SetLightSwipe(int order);
        void SetMakeFirstTimeLightSwipe(int order);
        
        void ShowReadyToBeCooked(int order);
        void ShowMakeFirstTime(int order);
        
        void DoClick();
        
        IDisposable HighlightDishView(DedicatedRenderNode dedicatedRenderer);
    }
}
