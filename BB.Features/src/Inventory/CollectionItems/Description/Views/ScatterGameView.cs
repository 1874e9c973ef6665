/*
 * Collections popup control for the scatter game entry. The SceneResource attribute points it at
 * available_scatter_game.object, and all setup is inherited from UiControl.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Audio;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Fsm.Transitions;
using Monosyne.Pooling;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Transform;
using Monosyne.Tween;
using Monosyne.Collections;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
    [PackageAttributes.SceneResource("builtin/features/inventory/collections_popup", "available_scatter_game.object")]
    public class ScatterGameView : UiControl, IScatterGameView
    {
        public ScatterGameView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Only forwards to the base, so the scatter game view keeps no node fields.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
        }
    }
}
