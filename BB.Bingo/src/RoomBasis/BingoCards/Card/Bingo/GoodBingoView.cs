/*
 * Wraps the card's bingo scene object and plays its animation by switching its control node to the
 * "play" state. The constructor checks up front that the state machine has that state, so a scene
 * without it fails when the view is built rather than later.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Common;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Bingo
{
    // The card package's bingo animation, PackageList.GoodBingoAnimationPath; a city with its own
    // animation hands its path to the factory instead.
    [SceneResource("builtin/bingo/card", "bingo.object")]
    internal class GoodBingoView : UiControl, IGoodBingoView, ICardAnimationView
    {
        private const string PlayState = "play";

        public GoodBingoView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Content is treated as a ControlNode, and the lookup uses the same id that Play
            // switches to.
            if (((ControlNode)Content).StateMachine.FindStateById(PlayState) is null)
            {
                throw new KeyNotFoundException("State PlayAsync couldn't be found on a state machine.");
            }
        }

        /// <summary>
        /// Switches the state without a further check, because the constructor already confirmed
        /// the state exists.
        /// </summary>
        public void Play()
        {
            ((ControlNode)Content).ToState(PlayState);
        }
    }
}
