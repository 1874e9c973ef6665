/*
 * Shows the collapsed leaderboard entry as two slots, "prev" and "next", both inside one animated
 * control whose "play" event animates from one slot to the other. FillCollapsedList shows a single
 * entry without animation. PlayWinUserAnimationAsync shifts whatever sits in "next" into "prev",
 * puts the new node into "next" and plays the transition. The animated control and its two slots
 * are resolved in InitializeComponents, which must have run before the constructor body reads
 * their state machine and actions.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views
{
    [SceneResource("builtin/bingo/user_list", "user_list_collapse.object")]
    internal class RankCollapsedView: UiControl, IRankCollapsedView
    {
        /// <summary>
        /// Looked up once so later calls can check whether the animation is already back at rest.
        /// </summary>
        private readonly AbstractState _nextAnimDefaultState;
        /// <summary>
        /// Stays null when the control defines no "play" action, which SetTimeScale guards against.
        /// </summary>
        private readonly AbstractAction _nextAnimPlayAction;
        private ControlNode _user_next_anim;
        private ContainerNode _user_prev;
        private ContainerNode _user_next;
        public RankCollapsedView(ContainerNode rootNode, IHierarchicContentManager contentManager): base(rootNode, contentManager)
        {
            _nextAnimDefaultState = _user_next_anim.StateMachine.FindStateById("default");
            _user_next_anim.Actions.TryGetValue("play", out _nextAnimPlayAction);
        }
        
        public async Task PlayWinUserAnimationAsync(AbstractNode node)
        {
            // Any state other than "default" means an earlier play has moved the view on.
            // Rewinding and moving the old "next" children into "prev" makes the previous winner
            // the starting picture of this transition.
            if (_nextAnimDefaultState.Status != StateStatus.Current)
            {
                User_next_anim_Default();
                MoveNodes(_user_next, _user_prev);
            }
            _user_next.AddChild(node);
            
            await User_next_anim_Play_Async();
        
            // The task completes only after the next frame's action pass as well as the animation.
            await Content.Game.NextFrameActionPass;
        }
        
        public void FillCollapsedList(AbstractNode node)
        {
            // Clears both slots and rewinds the animation so the node appears statically in
            // "prev".
            ClearList();
            User_next_anim_Default();
            _user_prev.AddChild(node);
        }
        
        public void SetTimeScale(float timeScale)
        {
            if (_nextAnimPlayAction != null)
            {
                _nextAnimPlayAction.TimeScale = timeScale;
            }
        }
        
        public void ClearList()
        {
            _user_prev.RemoveAllChildren();
            _user_next.RemoveAllChildren();
        }
        
        protected override void OnDispose()
        {
            ClearList();
            base.OnDispose();
        }
        
        /// <summary>
        /// Empties toNode, then moves every child out of fromNode. It always takes index 0 because
        /// each removal shifts the remaining children down, and the loop ends when the source is
        /// empty.
        /// </summary>
        private void MoveNodes(ContainerNode fromNode, ContainerNode toNode)
        {
            toNode.RemoveAllChildren();
            while (fromNode.Children.Count > 0)
            {
                AbstractNode child = fromNode.Children[0];
                fromNode.RemoveChild(child);
                toNode.AddChild(child);
            }
        }
        
        private void User_next_anim_Default()
        {
            _user_next_anim.StateMachine.SendEvent("default");
        }
        
        private Task User_next_anim_Default_Async()
        {
            return SendEventAsync(_user_next_anim, "default");
        }
        
        private void User_next_anim_Play()
        {
            _user_next_anim.StateMachine.SendEvent("play");
        }
        
        private Task User_next_anim_Play_Async()
        {
            return SendEventAsync(_user_next_anim, "play");
        }
        
        private void User_next_anim_Empty()
        {
            _user_next_anim.StateMachine.SendEvent("empty");
        }
        
        private Task User_next_anim_Empty_Async()
        {
            return SendEventAsync(_user_next_anim, "empty");
        }
        
        protected override void InitializeComponents()
        {
            _user_next_anim = _rootNode.FindById<ControlNode>("user_next_anim");
            // Both slots are children of the animated control, so they move with it during "play".
            _user_prev = _user_next_anim.FindById<ContainerNode>("user_prev");
            _user_next = _user_next_anim.FindById<ContainerNode>("user_next");
            base.InitializeComponents();
        }
    }
}
