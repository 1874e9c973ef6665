/*
 * Reuses the V1 bottom UI view as it is, bound to a different scene resource; the constructor only
 * forwards its arguments to the base class and adds no behaviour of its own.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data.Betting;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Slots.Common.Views.Bottom.V1
{
    [SceneResource( "builtin/slots/bottom_ui_no_bww", "bottom_ui.object" )]
    public class BottomUiV1NoBwwView : BottomUiV1View, IBottomUiV1NoBwwView
    {
        public BottomUiV1NoBwwView( ContainerNode root, IHierarchicContentManager contentManager, IBettingManager bettingManager ) : base( root, contentManager, bettingManager )
        {
        }
    }
}
