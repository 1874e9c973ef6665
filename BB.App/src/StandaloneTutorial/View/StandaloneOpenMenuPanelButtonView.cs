/*
 * Wraps the side-panel menu button: clicks on the "menu" node are relayed as Clicked, and Hidden
 * sets the content's hidden flag.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneTutorial.View
{
    internal class StandaloneOpenMenuPanelButtonView : UiControl, IStandaloneOpenMenuPanelButtonView
    {
        public event Action Clicked = () => { };
        public string NavigationTag => "SidePanelButton";
        
        public bool Hidden
        {
            set => Content.Hidden = value;
        }

        public StandaloneOpenMenuPanelButtonView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("menu").Clicked += () => Clicked();
        }

        /// <summary>
        /// A cancel request behaves like a click and returns CancelResult.CallAnyway.
        /// </summary>
        public CancelResult Cancel()
        {
            Clicked();
            return CancelResult.CallAnyway;
        }
        

    }
}
