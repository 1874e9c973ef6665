/*
 * Plays the bad bingo animation on a card. InitializeComponents finds the "bad_bingo" control and
 * its "bad_bingo_text" sprite, and then Play sends "play" to that control's state machine.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Bingo
{
    /// <summary>
    /// Uses the same scene resource as BadBingoCountdownView.
    /// </summary>
    [SceneResource("builtin/bingo/card", "bad_bingo.object")]
    internal class BadBingoView : UiControl, IBadBingoView
    {
        private ControlNode _bad_bingo;
        private SpriteNode _bad_bingo_text;

        public BadBingoView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Fire-and-forget: it sends the event and returns without waiting for the animation,
        /// unlike the private *_Async variants. It depends on InitializeComponents having set
        /// _bad_bingo.
        /// </summary>
        public void Play()
        {
            Bad_bingo_Play();
        }

        private void Bad_bingo_Default()
        {
            _bad_bingo.StateMachine.SendEvent("default");
        }

        private Task Bad_bingo_Default_Async()
        {
            return SendEventAsync(_bad_bingo, "default");
        }

        private void Bad_bingo_Play()
        {
            _bad_bingo.StateMachine.SendEvent("play");
        }

        private Task Bad_bingo_Play_Async()
        {
            return SendEventAsync(_bad_bingo, "play");
        }

        protected override void InitializeComponents()
        {
            // Lookups run before the base InitializeComponents call, so the fields are set by the
            // time it runs.
            _bad_bingo = _rootNode.FindById<ControlNode>("bad_bingo");
            _bad_bingo_text = _bad_bingo.FindById<SpriteNode>("bad_bingo_text");
            base.InitializeComponents();
        }
    }
}
