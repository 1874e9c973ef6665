/*
 * Plays the heart animation that refills lives, with one state for lives from a milestone and
 * another for purchased lives. It re-raises the animation's "hit" event so the counter can react
 * at that moment.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeLivesReplenishmentView : UiControl, IBeeLivesReplenishmentView
    {
        public event Action ReadyToHitLivesCounter = () => { };

        private readonly IControlComponentHolder _heartStates;

        public BeeLivesReplenishmentView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // _rootNode is the base control's node, so both the lookup and the event handler below
            // work under the root passed to the constructor.
            _heartStates = _rootNode.FindById<IControlComponentHolder>("lives");

            _rootNode.FindById<ContainerNode>("lives").AddEventHandler("hit",
                e => ReadyToHitLivesCounter());
        }

        public Task ShowMilestoneLivesAsync() => _heartStates.ToStateAsync("show");

        /// <summary>
        /// Purchased lives use the "show2" state of the same "lives" holder that milestone lives
        /// use.
        /// </summary>
        public Task ShowPurchaseLivesAsync() => _heartStates.ToStateAsync("show2");
    }
}
