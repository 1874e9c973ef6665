/*
 * Presents a scene button as a tab button that reports which tab was clicked and shows that tab's
 * lock state. The constructor finds the "text_states" and "button" child nodes and turns each
 * button click into Clicked, passing the Tab last given to SetTab. Until SetTab runs, that
 * argument is null. Active switches the button between its "active" and "up" states.
 */
using System;
using BB;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedDocks.Views
{
    internal class CustomTabButtonView : UiControl, ICustomTabButtonView
    {
        /// <summary>
        /// Starts with a no-op handler, so raising Clicked needs no null check.
        /// </summary>
        public event Action<Tab> Clicked = (_ => { });

        private readonly Monosyne.Scene.Components.IControlComponentHolder _textStates;
        private readonly AbstractButtonNode _buttonNode;
        
        private Tab _tab;

        public CustomTabButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _textStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("text_states");
            _buttonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("button");
            // The lambda reads _tab when the click happens, so it passes the tab from the latest
            // SetTab call.
            _buttonNode.Clicked += () => { Clicked(_tab);  };
        }
        
        public bool Active
        {
            set => _buttonNode.ToState(value ? "active" : "up");
        }

        public void SetTab(Tab tab)
        {
            _tab = tab;
            // The text state follows the tab's lock flag each time a tab is assigned.
            SetButtonStatus(tab.IsLocked);
        }

        public void SetButtonStatus(bool isLocked)
        {
            _textStates.ToState(isLocked ? "lock" : "unlock");
        }

        public void ShowTabUnlockedAnimation(bool show)
        {
            
        }

        public void SetTabLocked(bool locked)
        {

        }
    }
}
