/*
 * Binds the scatter package's fly_item.object resource to a view. The view exposes the control
 * component holder found in that scene.
 */
using BB.Assets;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Slots.Features.PickGames.ScatterGame.Common.Views
{
    [SlotResource(SlotPackages.Scatter, "fly_item.object")]
    public class ScatterFlyItemView : SlotViewBase, IScatterFlyItemView
    {
        public ScatterFlyItemView(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
            // SingleOrDefault leaves Control null when the scene has no holder and throws when it
            // has more than one.
            Control = root.FindByType<IControlComponentHolder>().SingleOrDefault();
        }

        public IControlComponentHolder Control { get; }
    }
}
