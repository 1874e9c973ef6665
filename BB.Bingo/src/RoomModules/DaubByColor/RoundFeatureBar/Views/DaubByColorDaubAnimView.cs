/*
 * Wraps a scene node that plays a per-creature daub animation. The constructor finds the
 * "daub_anim_states" holder and forwards that node's "start_parts" event as
 * StartThrowingPartsRequested. Callers place the content and get an action for a creature's
 * animation state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal class DaubByColorDaubAnimView : UiControl, IDaubByColorDaubAnimView, IContentView, IDisposableOwner, IDisposable
    {
        private readonly IControlComponentHolder _daubStates;
        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check when there are no
        /// subscribers.
        /// </summary>
        public event Action StartThrowingPartsRequested = delegate
        {
        };
        public DaubByColorDaubAnimView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            this._daubStates = this._rootNode.FindByIdAndVerify<IControlComponentHolder>("daub_anim_states");
            this._rootNode.FindByIdAndVerify<ContainerNode>("daub_anim_states").AddEventHandler("start_parts", delegate (Monosyne.Events.Event _)
            {
                this.StartThrowingPartsRequested();
            });
        }
        public void SetPosition(Vector2D position)
        {
            base.Content.TransformModel.Position = position;
        }
        public Monosyne.Actions.AbstractAction GetDaubAnimAction(int creatureId)
        {
            // The state name is built from the id, so creatureId 3 selects "daub_anim_3".
            return this._daubStates.ChangeStateAndWait(string.Format("daub_anim_{0}", creatureId));
        }
    }
}
