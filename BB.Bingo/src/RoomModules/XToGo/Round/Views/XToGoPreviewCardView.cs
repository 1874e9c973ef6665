/*
 * Preview-card variant of the balls-left view. It adds a still state, which the round controller
 * uses instead of the animated state when the preview card has no parent.
 */
using BB.Bingo.RoomModules.XToGo.Common;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.XToGo.Round.Views
{
    internal class XToGoPreviewCardView : XToGoView, IXToGoPreviewCardView
    {
        public XToGoPreviewCardView(ContainerNode              rootNode,
                                    IHierarchicContentManager  contentManager,
                                    IXToGoInfoProvider         xToGoInfoProvider)
            : base(rootNode, contentManager, xToGoInfoProvider)
        {
        }


        public void SetBallsLeftStatic(int balls)
        {
            if (IsBallValueValid(balls))
            {
                // Out-of-range counts change nothing. For example, 5 selects the state
                // "5_left_static".
                ViewStates.ToState($"{balls}_left_static");
            }
        }
    }
}
