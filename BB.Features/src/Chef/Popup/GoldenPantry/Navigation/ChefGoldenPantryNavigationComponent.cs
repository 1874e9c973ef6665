/*
 * Finds the back and rules buttons under the navigation node and forwards their clicks as
 * BackClicked and RulesClicked. The empty default delegates let clicks fire safely when nothing
 * has subscribed.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.Navigation
{
    internal class ChefGoldenPantryNavigationComponent : IChefGoldenPantryNavigationComponent
    {
        public event Action BackClicked = delegate { };
        public event Action RulesClicked = delegate { };

        public ChefGoldenPantryNavigationComponent(ContainerNode rootNode)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn").Clicked += () => BackClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_rules").Clicked += () => RulesClicked();
        }
    }
}
