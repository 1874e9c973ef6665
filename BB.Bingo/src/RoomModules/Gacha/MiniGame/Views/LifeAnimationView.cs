/*
 * Animation piece that LifesIndicator moves between life slots. It only switches its root node,
 * cast to a state holder, between the "hide" and "default" states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    internal class LifeAnimationView : UiControl, ILifeAnimationView
    {
        private const string HideState = "hide";
        private const string DefaultState = "default";

        private readonly IControlComponentHolder _states;

        public LifeAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = (IControlComponentHolder)rootNode;
        }
        
        public void Hide()
        {
            _states.ToState(HideState);
        }

        public void Default()
        {
            _states.ToState(DefaultState);
        }
    }
}
