/*
 * Looks up the verified close and rules buttons once, in the constructor, and turns their clicks
 * into CloseClicked and RulesClicked.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class ChefMainPageNavigationComponent : IChefMainPageNavigationComponent
    {
        /// <summary>
        /// The empty delegates let the lambdas raise these events with no subscribers.
        /// </summary>
        public event Action CloseClicked = delegate { };
        public event Action RulesClicked = delegate { };

        public ChefMainPageNavigationComponent(ContainerNode rootNode)
        {
            var closeButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            var rulesButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("rules_btn");

            closeButtonNode.Clicked += () => CloseClicked();
            rulesButtonNode.Clicked += () => RulesClicked();
        }
    }
}
