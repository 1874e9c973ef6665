/*
 * Adds a top banner to the shared outer wheel and keeps the two in step. The constructor looks up
 * the banner's placeholder node by id. It also switches the won-wedge celebration dividers to the
 * final-wheel state. The banner is assigned later through the property and is then used directly
 * by Hide and by both show/hide actions. Those members must therefore not be called before a
 * banner has been set.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Actions;
using Monosyne.Authoring;
using Monosyne.Components;
using Monosyne.Containers;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Scene;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.Rendering;
using BB.Assets;
using Monosyne.Primitives.Transform;
using Monosyne.Resources;
using static Monosyne.Preconditions2;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views
{
    internal class FinalMilestoneOuterWheelView : OuterWheelViewBase, IFinalMilestoneOuterWheelView
    {
        private readonly ContainerNode _finalMilestoneBannerPlaceholder;

        private IFinalMilestoneWheelBannerView _finalMilestoneBanner;

        public FinalMilestoneOuterWheelView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _finalMilestoneBannerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rear_banner_ph");
            
            // Set once here, so every celebration on this wheel uses the final-wheel divider look
            // without callers choosing it.
            WonWedgeCelebrationDividersStates.ToState("final_wheel");
        }

        public IFinalMilestoneWheelBannerView FinalMilestoneBanner
        {
            get => _finalMilestoneBanner;
            set
            {
                _finalMilestoneBanner = value;
                // Parenting the banner under the placeholder is what places it in the scene.
                // Assigning the field alone would leave it unrendered.
                _finalMilestoneBannerPlaceholder.AddChild(_finalMilestoneBanner);
            }
        }
        
        public override void Hide()
        {
            // The banner is hidden before the base hides the wheel, so both end hidden together.
            FinalMilestoneBanner.HideBanner();
            base.Hide();
        }

        public override AbstractAction GetHideWheelAction()
        {
            // The wheel's and the banner's hide actions run side by side as one action. A caller
            // awaiting it waits for both.
            return new Parallel(base.GetHideWheelAction(), FinalMilestoneBanner.GetHideBannerAction());
        }

        public override AbstractAction GetShowWheelAction()
        {
            return new Parallel(base.GetShowWheelAction(), FinalMilestoneBanner.GetShowBannerAction());
        }
    }
}
