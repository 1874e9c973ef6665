/*
 * Plays the late bingo animation on a card by sending events to the "late_bingo" control node in
 * the scene. InitializeComponents finds and stores that node, so the event methods depend on it
 * having run first.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Common;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Bingo
{
    [SceneResource("builtin/bingo/card", "late_bingo.object")]
    internal class LateBingoView : UiControl, ILateBingoView, ICardAnimationView
    {
        public LateBingoView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Sends the event synchronously and does not wait for the animation to finish.
        /// </summary>
        public void Play()
        {
            Late_bingo_Play();
        }


        private void Late_bingo_Default()
        {
            _late_bingo.StateMachine.SendEvent("default");
        }

        private Task Late_bingo_Default_Async()
        {
            // Returns the task from the base class's SendEventAsync, so a caller can await the
            // transition, unlike the synchronous Late_bingo_Default.
            return base.SendEventAsync(_late_bingo, "default");
        }

        private void Late_bingo_Play()
        {
            _late_bingo.StateMachine.SendEvent("play");
        }

        private Task Late_bingo_Play_Async()
        {
            return base.SendEventAsync(_late_bingo, "play");
        }

        #region ____ FIELDS ____

        private ControlNode _late_bingo;

        #endregion ____ FIELDS ____

        protected override void InitializeComponents()
        {
            // Stored once here so every event method uses the same node instead of searching the
            // hierarchy on each call.
            _late_bingo = _rootNode.FindById<ControlNode>("late_bingo");

            base.InitializeComponents();
        }
    }
}
