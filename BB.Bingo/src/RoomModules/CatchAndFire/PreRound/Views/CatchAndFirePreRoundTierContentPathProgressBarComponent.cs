/*
 * Default path progress bar: it sets its numeric range and value and places milestone views along
 * its milestones_ph child in proportion to their position in that range.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFirePreRoundTierContentPathProgressBarComponent :
    ICatchAndFirePreRoundTierContentPathProgressBarComponent
  {
    private readonly ProgressBarNode _progressBar;
    private readonly ContainerNode _milestonesPlaceholder;

    public CatchAndFirePreRoundTierContentPathProgressBarComponent(AbstractNode node)
    {
      _progressBar = node.FindByIdAndVerify<ProgressBarNode>("path_progress_default");
      _milestonesPlaceholder = _progressBar.FindById<ContainerNode>("milestones_ph");
    }

    public void InitializeProgressBar(int minValue, float currentValue, int maxValue)
    {
      _progressBar.Numeric.SetValues(minValue, currentValue, maxValue);
    }

    public void SetProgress(float progress)
    {
      _progressBar.Numeric.Value = progress;
    }

    public void AddMilestoneView(ICatchAndFireProgressWidgetMilestoneView milestoneView, float milestonePosition)
    {
      // Milestone positions are in the bar's numeric units, so they are scaled to the placeholder
      // width.
      var progressBarScale = _progressBar.Numeric.Max - _progressBar.Numeric.Min;
      var positionInBar = milestonePosition - _progressBar.Numeric.Min;
      // x = width / (max - min) * (position - min); for example, width 400, range 10 to 110 and a
      // milestone at 60 give 400 / 100 * 50 = 200.
      var milestoneProgressX = _milestonesPlaceholder.BoundingRect.Width / progressBarScale * positionInBar;

      ((AbstractNode)milestoneView.Content).TransformModel.PositionX = milestoneProgressX;
      _milestonesPlaceholder.AddChild(milestoneView);
    }
  }
}
