/*
 * Outer final-milestone wedge built on the days-amount wedge. It adds a dark/light background
 * toggle driven by a state holder resolved once in the constructor.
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
using Monosyne.Scene.Component.Mesh;
using Monosyne.Scene.Text;
using static Monosyne.Preconditions2;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    internal class FinalMilestoneOuterWedgeView : WedgeWithDaysAmountBase, IFinalMilestoneOuterWedgeView
    {
        private readonly IControlComponentHolder _backgroundStates;

        public FinalMilestoneOuterWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_states");
        }

        /// <summary>
        /// Switches to the "dark" state. Calling it again, or after SetLightBackground, simply
        /// switches to this state.
        /// </summary>
        public void SetDarkBackground()
        {
            _backgroundStates.ToState("dark");
        }

        /// <summary>
        /// Counterpart of SetDarkBackground. The last call wins.
        /// </summary>
        public void SetLightBackground()
        {
            _backgroundStates.ToState("light");
        }
    }
}
