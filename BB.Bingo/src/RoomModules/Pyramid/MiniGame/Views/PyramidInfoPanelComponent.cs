/*
 * Maps the info panel's four display modes onto named states of its node; each call switches right
 * away without waiting for a transition.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    class PyramidInfoPanelComponent : IPyramidInfoPanelComponent
    {
        private readonly IControlComponentHolder _root;

        public PyramidInfoPanelComponent(IControlComponentHolder root)
        {
            _root = root;
        }

        public void SetStateDefault() => _root.ToState("default");
        public void SetStateLookUp() => _root.ToState("look");
        public void SetStateWin() => _root.ToState("won");
        public void SetStateAdvance() => _root.ToState("advance");
    }
}
