/*
 * Dock icon view for pick-pack, with a pack-state holder, a balance text field and a countdown
 * timer, each found by node id in the constructor. The badge methods map onto these: expiry either
 * ends the timer or starts it toward a time, a new counter writes the balance text, and a new item
 * selects a pack state.
 */
using System;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Features.PickPack.Views.Packs;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;

namespace BB.Features.PickPack.Views
{
    internal class PickPackDockView : UiControl, IPickPackDockView, IContentView
    {
        private readonly IControlComponentHolder _packsStates;
        private readonly TimerCountdownComponent _timerComponent;
        private readonly AbstractTextRendererNode _balanceTextNode;
        
        public PickPackDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            _packsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("packs_cont");
            _balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");
            // The dock-specific timer also resets "packs_cont" to default when it ends. AsExpired
            // therefore clears any pack state as well as ending the timer.
            _timerComponent = new PickPackDockViewTimerCountdownComponent(_rootNode);
        }

        public void Reset()
        {
            _packsStates.ToState("default");
        }

        public void AsExpired()
        {
            _timerComponent.OnEnded();
        }

        public void AsExpiredIn(DateTime time)
        {
            _timerComponent.StartTimer(time);
        }

        public void AsNewCounter(int amount)
        {
            _balanceTextNode.SetText(amount.ToCommaSeparatedString());
        }

        public void AsNewItemAvailable(int availableItem)
        {
            // Builds the state name from the item number, for example 3 gives "pack_3". The empty
            // strings add nothing to the name.
            _packsStates.ToState("" + "pack_" + availableItem + "");
        }

        protected override void OnDispose()
        {
            _timerComponent.DisposeIfNotNull();
            base.OnDispose();
        }
    }
}
