/*
 * Switches a goalkeeper character's visual states through the "character" state holder. Idle is
 * set at once, while the jump and duck states return tasks from ToStateAsync that callers can
 * await.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerGoalkeeperView : UiControl, IWomenSoccerGoalkeeperView
    {
        private readonly IControlComponentHolder _goalkeeperStates;

        public WomenSoccerGoalkeeperView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _goalkeeperStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("character");
        }

        public void SetIdleState()
        {
            _goalkeeperStates.ToState("idle");
        }

        public Task SetJumpStateAsync(int jumpStateIndex)
        {
            // The state name is built from the index, so index 2 selects "jump_2". This code does
            // not check that a state with that name exists.
            return _goalkeeperStates.ToStateAsync(string.Format("jump_{0}", jumpStateIndex));
        }

        public Task SetDuckStateAsync()
        {
            // Ducking maps to the state named "goal_booster".
            return _goalkeeperStates.ToStateAsync("goal_booster");
        }
    }
}
