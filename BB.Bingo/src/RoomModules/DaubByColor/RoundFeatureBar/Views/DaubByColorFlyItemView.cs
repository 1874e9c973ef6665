/*
 * Base of the fly item view chain. It holds the state holder found under "control_idle" and hands
 * out interval actions for its "default" and "idle" states. Callers can then sequence these
 * actions with others.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal class DaubByColorFlyItemView : UiControl, IDaubByColorFlyItemView, IContentView, IDisposableOwner, IDisposable
    {
        private readonly IControlComponentHolder _animationStates;

        public DaubByColorFlyItemView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            this._animationStates = base._rootNode.FindByIdAndVerify<IControlComponentHolder>("control_idle");
        }
        public AbstractIntervalAction GetDefaultAction()
        {
            // Uses the same holder as GetIdleAction and differs from it only in the state name.
            return this._animationStates.ChangeStateAndWait("default");
        } 
        public AbstractIntervalAction GetIdleAction()
        {
            return this._animationStates.ChangeStateAndWait("idle");
        }
    }
}
