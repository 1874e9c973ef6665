/*
 * Rules page view that re-raises clicks on its "back_btn" node as BackButtonClicked.
 */
using System;
using BB.Features.Chef.Popup.Common;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefRulesPage : ChefPageBase, IChefRulesPage
    {
        /// <summary>
        /// Starts with an empty handler so the click lambda can invoke the event without a null
        /// check.
        /// </summary>
        public event Action BackButtonClicked = () => { };
        
        public ChefRulesPage(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode
                .FindByIdAndVerify<AbstractButtonNode>("back_btn")
                .Clicked += () => BackButtonClicked();
        }
    }
}
