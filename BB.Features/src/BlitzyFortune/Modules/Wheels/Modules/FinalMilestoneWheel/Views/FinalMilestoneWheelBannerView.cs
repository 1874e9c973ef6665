/*
 * A final-milestone wheel banner that is just the shared top-banner view bound to the
 * "visibility_states" state holder, which the base class uses for showing and hiding.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Authoring;
using Monosyne.Containers;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Scene;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.Rendering;
using Monosyne.Resources;
using static Monosyne.Preconditions2;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views
{
    internal class FinalMilestoneWheelBannerView : WheelTopBannerViewBase, IFinalMilestoneWheelBannerView
    {
        /// <summary>
        /// This id must match the state holder in the banner's scene content, since the base looks
        /// it up by this name.
        /// </summary>
        private const string VisibilityStatesName = "visibility_states";

        public FinalMilestoneWheelBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager, VisibilityStatesName) { }
    }
}
