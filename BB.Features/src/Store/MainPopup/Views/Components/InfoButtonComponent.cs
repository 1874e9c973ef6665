/*
 * Wraps an info button: finds a state holder and a button by id under the root node, relays the
 * button's clicks through ButtonClicked, and switches the holder between "show" and "hide".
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
    internal class InfoButtonComponent : IInfoButtonComponent
    {
        /// <summary>
        /// The empty default delegate lets the click relay invoke this event even when no handler
        /// is attached.
        /// </summary>
        public event Action ButtonClicked = () => { };

        private readonly IControlComponentHolder _infoButtonStates;

        public InfoButtonComponent(ContainerNode rootNode)
        {
            _infoButtonStates = rootNode.FindById<IControlComponentHolder>("info_btn_states")
                                .VerifyElementNotNull("info_btn_states");

            var button = rootNode.FindById<AbstractButtonNode>("btn_info").VerifyElementNotNull("btn_info");
            button.Clicked += () => { ButtonClicked(); };
        }

        public void Show()
        {
            _infoButtonStates.ToState("show");
        }

        public void Hide()
        {
            _infoButtonStates.ToState("hide");
        }
    }
}
