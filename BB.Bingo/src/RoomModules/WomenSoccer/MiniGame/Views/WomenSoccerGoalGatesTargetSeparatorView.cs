/*
 * Binds a view to the progress bar node with id "separator", looked up once in the constructor,
 * and exposes one setter that writes a progress value into that bar's numeric value.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerGoalGatesTargetSeparatorView : UiControl, IWomenSoccerGoalGatesTargetSeparatorView
    {
        private readonly ProgressBarNode _positionProgressBarNode;

        public WomenSoccerGoalGatesTargetSeparatorView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _positionProgressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("separator");
        }

        public void SetProgress(float progress)
        {
            // The value is written as given, with no clamping or validation here.
            _positionProgressBarNode.Numeric.Value = progress;
        }
    }
}
