/*
 * Inner final-milestone wedge that reuses the reward-icon wedge as it is. The one change is that
 * its text state is switched to "special" when the view is built.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt;
using Core;
using Monosyne.Scene.V3;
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
using Monosyne.Resources;
using Monosyne.Scene.Text;
using static Monosyne.Preconditions2;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    internal class FinalMilestoneInnerWedgeView : WedgeWithRewardIconViewBase, IFinalMilestoneInnerWedgeView
    {
        public FinalMilestoneInnerWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var textStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_states");
            // Set once and never changed again by this class. Every instance therefore shows the
            // special text style.
            textStates.ToState("special");
        }
    }
}
