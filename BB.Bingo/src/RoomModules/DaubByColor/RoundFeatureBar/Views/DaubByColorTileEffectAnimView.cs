/*
 * Wraps a tile effect node. It finds the "daub_anim_states" holder and, like the daub animation
 * view, offers a position setter and an action for a per-creature state. Unlike that view, it
 * forwards no scene event.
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
    internal class DaubByColorTileEffectAnimView : UiControl, IDaubByColorTileEffectAnimView, IContentView, IDisposableOwner, IDisposable
    {
        private readonly IControlComponentHolder _tileEffectStates;
        public DaubByColorTileEffectAnimView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            this._tileEffectStates = this._rootNode.FindByIdAndVerify<IControlComponentHolder>("daub_anim_states");
        }
        public Monosyne.Actions.AbstractAction GetDaubAnimAction(int creatureId)
        {
            // The id forms the state name, so creatureId 4 selects "daub_anim_4".
            return this._tileEffectStates.ChangeStateAndWait(string.Format("daub_anim_{0}", creatureId));
        }
        public void SetPosition(Vector2D position)
        {
            base.Content.TransformModel.Position = position;
        }
    }
}
