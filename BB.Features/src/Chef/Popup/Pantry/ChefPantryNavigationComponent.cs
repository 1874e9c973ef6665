/*
 * Exposes the pantry page's back button as a BackClicked event, re-raising each click of the node
 * with id "back_btn" under the root.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Pantry
{
    internal class ChefPantryNavigationComponent : IChefPantryNavigationComponent
    {
        public event Action BackClicked = () => { };

        public ChefPantryNavigationComponent(ContainerNode rootNode)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn").Clicked += () => BackClicked();
        }
    }
}
