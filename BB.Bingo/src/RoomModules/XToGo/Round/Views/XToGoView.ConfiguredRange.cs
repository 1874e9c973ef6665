/*
 * Shows how many balls are left by switching the xtg state holder under the root node to a state
 * named after the count. The allowed range is read once from the provider's config at
 * construction, so that config must be set before the view is built.
 */
using BB.Assets;
using BB.Bingo.RoomModules.XToGo.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.XToGo.Round.Views
{
    internal class XToGoView : UiControl, IXToGoView
    {
        private readonly int _maxValue;
        private readonly int _minValue;

        protected readonly IControlComponentHolder ViewStates;

        public XToGoView(ContainerNode rootNode, IHierarchicContentManager contentManager
            , IXToGoInfoProvider xToGoInfoProvider) : base(rootNode, contentManager)
        {
            ViewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("xtg");
            _maxValue = xToGoInfoProvider.Config.MaxXtgValue;
            _minValue = xToGoInfoProvider.Config.MinXtgValue;
        }

        public void SetBallsLeft(int balls)
        {
            if (IsBallValueValid(balls))
            {
                // For example, 3 balls selects state 3_left; values outside the inclusive range
                // leave the current state unchanged.
                ViewStates.ToState($"{balls}_left");
            }
        }

        public void Hide()
        {
            ViewStates.ToState("default");
        }

        protected bool IsBallValueValid(int balls)
        {
            return _minValue <= balls && balls <= _maxValue;
        }
    }
}
