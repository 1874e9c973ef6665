/*
 * Ship view that plays its "shoot_effect" state. It raises IntroCompleted each time the
 * "appear_complete" scene event reaches the root node.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateShipComponent : IPirateShipComponent
    {
        /// <summary>
        /// Starts as an empty delegate so Invoke works even when nothing is subscribed.
        /// </summary>
        public event Action IntroCompleted = delegate {};

        [NotNull]
        private readonly IControlComponentHolder _shipStates;

        public PirateShipComponent([NotNull] ContainerNode rootNode)
        {
            _shipStates = rootNode.FindById<IControlComponentHolder>("ship");

            // The handler is registered on the root "ship" node, not on the "ship" state holder
            // found above.
            rootNode.AddEventHandler("appear_complete", _ => IntroCompleted.Invoke());
        }

        public Task PlayShootEffectAsync()
        {
            return _shipStates.ToStateAsync("shoot_effect");
        }
    }
}
