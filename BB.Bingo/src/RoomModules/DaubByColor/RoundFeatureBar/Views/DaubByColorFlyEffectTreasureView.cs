/*
 * Adds a chest state holder on top of the fly effect view. The base constructors run first and set
 * up the idle and particle holders. This constructor then finds the "chests_states" holder, and
 * SetTreasureState moves it to the chest state for a mode.
 */
using BB.Assets;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal class DaubByColorFlyEffectTreasureView : DaubByColorFlyEffectView, IDaubByColorFlyEffectTreasureView, IDaubByColorFlyEffectView, IDaubByColorFlyItemView, IContentView, IDisposableOwner, IDisposable
    {
        private readonly IControlComponentHolder _treasureStates;
        public DaubByColorFlyEffectTreasureView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            this._treasureStates = this._rootNode.FindByIdAndVerify<IControlComponentHolder>("chests_states");
        }
        public void SetTreasureState(int modeId)
        {
            // The mode id goes straight into the state name, so modeId 2 selects "chest_2".
            this._treasureStates.ToState(string.Format("chest_{0}", modeId));
        }
    }
}
