/*
 * Wraps one ordinary fish scene with three separate state components, for skin, gaze direction and
 * idle animation. Each setter switches its component straight to the given state, without an
 * action or wait.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views
{
    internal class OrdinaryFishView : ContentView, IOrdinaryFishView
    {
        private readonly IControlComponentHolder _fishSkinStates;
        private readonly IControlComponentHolder _gazeDirectionStates;
        private readonly IControlComponentHolder _fishIdleStates;

        public OrdinaryFishView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _fishSkinStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fish_skin_states");
            _gazeDirectionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gaze_direction_states");
            _fishIdleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
        }

        public void SetSkin(int fishNumber)
        {
            // The skin state is named by the number's decimal text, so fish 3 selects state "3".
            _fishSkinStates.ToState(fishNumber.ToString());
        }

        public void SetIdleState(string state)
        {
            _fishIdleStates.ToState(state);
        }

        public void SetGazeDirection(string direction)
        {
            _gazeDirectionStates.ToState(direction);
        }
    }
}
