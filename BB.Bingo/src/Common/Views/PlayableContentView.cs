/*
 * Moves a content node between its play and default states through its control component. The
 * content must implement IControlComponentHolder, and its state machine must define the named
 * state. If either is missing, Play and Default do nothing and PlayAsync returns a completed task.
 * Play and PlayAsync restart the state machine before moving to play. Default switches without
 * restarting.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Views
{
    public class PlayableContentView : UiControl, IPlayableContentView
    {
        private const string PlayAnimationName = "play";
        private const string DefaultAnimationName = "default";


        public PlayableContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Null when the content is absent or is not a control component holder.
        /// </summary>
        private IControlComponentHolder ControlComponentHolder => Content as IControlComponentHolder;

        public string ResourceTag => ContentManager.Tag.ToString();

        /// <summary>
        /// Unlike Play, this does no state check and no restart. It yields null when there is no
        /// holder.
        /// </summary>
        public AbstractIntervalAction PlayAction => ControlComponentHolder?.ChangeStateAndWait(PlayAnimationName);

        public virtual void Play()
        {
            if (!IsStateSupported(PlayAnimationName))
                return;

            ControlComponentHolder.StateMachine.Restart();
            ControlComponentHolder.ToState(PlayAnimationName);
        }
        
        public virtual Task PlayAsync()
        {
            if (!IsStateSupported(PlayAnimationName))
                return Task.CompletedTask;

            ControlComponentHolder.StateMachine.Restart();
            return ControlComponentHolder.ToStateAsync(PlayAnimationName);
        }

        public virtual void Default()
        {
            if (!IsStateSupported(DefaultAnimationName))
                return;

            ControlComponentHolder.ToState(DefaultAnimationName);
        }

        private bool IsStateSupported(string stateName)
        {
            // False when there is no holder or when its state machine has no state with this id.
            return ControlComponentHolder?.StateMachine.FindStateById(stateName) != null;
        }
    }
}
