/*
 * Collects every indexed "video_btn_set" button under the root node and forwards each button's
 * click to the single Clicked event, which starts with an empty handler so raising it needs no
 * null check.
 */
using System;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal class ChefMenuVideoButtonComponent : IChefMenuVideoButtonComponent
    {
        public event Action Clicked = () => { };

        public ChefMenuVideoButtonComponent(ContainerNode rootNode)
        {
            rootNode.FindIndexed<AbstractButtonNode>("video_btn_set")
                .ForEach(b => b.Value.Clicked += () => Clicked());
        }
    }
}
