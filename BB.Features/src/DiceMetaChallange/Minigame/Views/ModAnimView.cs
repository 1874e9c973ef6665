/*
 * Plays a one-shot state animation on a node. Play, PlayAsync and Default first check that the
 * content is a component holder whose state machine has the target state, and do nothing
 * otherwise. PlayAction builds the "play" transition as an action without that check.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class ModAnimView : UiControl, IModAnimView
    {
        private const string PlayAnimationName = "play";
        private const string DefaultAnimationName = "default";

        public ModAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Null when the content is not a component holder, which makes IsStateSuported return
        /// false.
        /// </summary>
        private IControlComponentHolder? ControlComponentHolder => Content as IControlComponentHolder;

        /// <summary>
        /// Casts Content directly, so content that is not a ControlNode throws
        /// InvalidCastException.
        /// </summary>
        public AbstractIntervalAction PlayAction => ((ControlNode)Content)
            .ChangeStateAndWait(PlayAnimationName);

        public virtual void Play()
        {
            if (!IsStateSuported(PlayAnimationName)) return;
            
            // Restarts the state machine before entering "play". PlayAsync does the same and
            // returns the transition's task, or a completed task when the state is missing.
            ControlComponentHolder!.StateMachine.Restart();
            ControlComponentHolder.ToState(PlayAnimationName);
        }

        public virtual Task PlayAsync()
        {
            if (!IsStateSuported(PlayAnimationName)) return Task.CompletedTask;
            
            ControlComponentHolder!.StateMachine.Restart();
            return ControlComponentHolder!.ToStateAsync(PlayAnimationName)!;
        }

        public virtual void Default()
        {
            if (!IsStateSuported(DefaultAnimationName)) return;
            
            ControlComponentHolder!.ToState(DefaultAnimationName);
        }

        private bool IsStateSuported(string stateName)
        {
            return ControlComponentHolder?.StateMachine.FindStateById(stateName) != null;
        }
    }
}
