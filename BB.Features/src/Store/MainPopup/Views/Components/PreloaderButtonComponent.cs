/*
 * Wraps a preloader button: looks up its state holder and button by id, relays clicks through
 * ButtonClicked, and moves the holder to "show", "hide" or "show_delayed". ShowAnimated differs
 * from Show only in the state name it requests.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Store.MainPopup.Views.Components
{
    internal class PreloaderButtonComponent : IPreloaderButtonComponent
    {
        public event Action ButtonClicked = () => { };

        private readonly IControlComponentHolder _buttonStates;

        public PreloaderButtonComponent(ContainerNode rootNode)
        {
            _buttonStates = rootNode.FindById<IControlComponentHolder>("btn_preloader_controller")
                                .VerifyElementNotNull("btn_preloader_controller");

            var button = rootNode.FindById<AbstractButtonNode>("btn_preloader").VerifyElementNotNull("btn_preloader");
            // The lambda reads ButtonClicked each time the button fires, so handlers added after
            // construction still run. The empty default keeps the call valid when there are none.
            button.Clicked += () => { ButtonClicked(); };
        }

        public void Show()
        {
            _buttonStates.ToState("show");
        }

        public void Hide()
        {
            _buttonStates.ToState("hide");
        }

        public void ShowAnimated()
        {
            _buttonStates.ToState("show_delayed");
        }
    }
}
