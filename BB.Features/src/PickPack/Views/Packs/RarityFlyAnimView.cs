/*
 * Wraps the rarity heart fly animation: it resolves the "heart_fly" state holder and reads the
 * duration of its "fly" state once, at construction. FlyDurationMs lets callers time other steps
 * against the fly, while GetFlyAction and GetLandAction return the fly and land state actions.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Packs
{
    internal class RarityFlyAnimView : UiControl, IRarityFlyAnimView
    {
        private readonly IControlComponentHolder _rarityStates;

        public RarityFlyAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rarityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("heart_fly");
            FlyDurationMs = _rarityStates.FindStateDuration("fly");
        }

        public float FlyDurationMs { get; }

        public AbstractIntervalAction GetFlyAction()
        {
            return _rarityStates.ChangeStateAndWait("fly");
        }

        public AbstractAction GetLandAction()
        {
            return _rarityStates.ChangeStateAndWait("land");
        }
    }
}
