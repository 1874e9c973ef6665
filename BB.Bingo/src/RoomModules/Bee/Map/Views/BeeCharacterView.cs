/*
 * Bee character widget that switches two state holders found by id: the promo holder goes to "on"
 * for fast mode, and the mode holder picks a ground or air default depending on whether the bee is
 * at a milestone start.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Bee.Map.Views
{
    internal class BeeCharacterView : UiControl, IBeeCharacterView
    {
        private readonly IControlComponentHolder _boostStates;
        private readonly IControlComponentHolder _characterModeStates;

        public BeeCharacterView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _boostStates = rootNode.FindById<IControlComponentHolder>("character_promo");
            _characterModeStates = rootNode.FindById<IControlComponentHolder>("bee_mode");
        }

        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }

        public void SetDefaultState(bool isOnMilestoneStart)
        {
            _characterModeStates.ToState(isOnMilestoneStart ? "default_ground" : "default_air");
        }
    }
}
