/*
 * Extends the fly item view with a particle state holder found under "particles_control". Callers
 * use it to pick which colored particle state the item shows. The base constructor has already set
 * up the idle holder.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal class DaubByColorFlyEffectView : DaubByColorFlyItemView, IDaubByColorFlyEffectView, IDaubByColorFlyItemView, IContentView, IDisposableOwner, IDisposable
    {
        private readonly IControlComponentHolder _particleStates;
        public DaubByColorFlyEffectView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            this._particleStates = this._rootNode.FindByIdAndVerify<IControlComponentHolder>("particles_control");
        }
        public void SetupColorParticle(int particleId)
        {
            // The particle id becomes the state suffix, so particleId 1 maps to "part_1".
            this._particleStates.ToState(string.Format("part_{0}", particleId));
        }
    }
}
