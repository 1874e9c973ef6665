/*
 * Abstract container where a subclass picks events through HandleTargetEvent; a picked event runs
 * the supplied action instead of the base dispatch. Each update stretches the bounding rectangle
 * to the whole current projection.
 */
using System;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Events;
using Monosyne.Models;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes
{
    public abstract class DelegateContainerNode : ContainerNode
    {
        private Action _targetAction;
        
        protected DelegateContainerNode(Game game, Action targetAction, int capacity = 0) : base(game, capacity)
        {
            _targetAction = targetAction ?? throw new ArgumentNullException(nameof(targetAction));
        }

        protected abstract bool HandleTargetEvent(Event e);

        /// <summary>
        /// Sealed, so subclasses choose which events trigger the action only through
        /// HandleTargetEvent.
        /// </summary>
        public sealed override void DispatchEvent(Event e)
        {
            if (HandleTargetEvent(e))
                _targetAction();
            else
                base.DispatchEvent(e);
        }

        public override void Update(GameTime time, TransformModel transformModel, AbstractModel[] customModels)
        {
            BoundingRect = RectangleF.ToRectangle(Game.GetCurrentProjection());
            base.Update(time, transformModel, customModels);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _targetAction = null;
            base.Dispose(disposing);
        }
    }
}
