/*
 * Path-phase part of the progress widget: it sets the default path progress bar and places
 * milestone views along a placeholder in proportion to their progress values. It also restarts the
 * character icon's "hit" state and reports the icon's world position.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFireProgressWidgetPathPhaseComponent : ICatchAndFireProgressWidgetPathPhaseComponent, ICatchAndFireProgressWidgetCharacterIconComponent
  {
    private readonly ProgressBarNode _progress;
    private readonly ContainerNode _milestonePlaceholder;

    public CatchAndFireProgressWidgetPathPhaseComponent(AbstractNode rootNode)
    {
      this._progress = rootNode.FindById<ProgressBarNode>("path_progress_default");
      this._milestonePlaceholder = rootNode.FindById<ContainerNode>("milestones_ph");
      this.CharacterIconNode = rootNode.FindById<ControlNode>("character_icon");
    }

    public ControlNode CharacterIconNode { get; }

    public void SetProgress(int minValue, float value, int maxValue) => this._progress.Numeric.SetValues((float) minValue, value, (float) maxValue);

    public void AddMilestoneView(ICatchAndFireProgressWidgetMilestoneView milestoneView, float milestonePosition)
    {
      // Maps a milestone value linearly onto the placeholder width using the bar's current Min and
      // Max, so SetProgress must set the range first. Example: Min 10, Max 110, width 500,
      // milestone 60 gives 500 / 100 × 50 = 250. Values outside Min to Max land outside the
      // placeholder.
      float num1 = this._progress.Numeric.Max - this._progress.Numeric.Min;
      float num2 = milestonePosition - this._progress.Numeric.Min;
      float num3 = this._milestonePlaceholder.BoundingRect.Width / num1 * num2;
      milestoneView.Content.TransformModel.PositionX = num3;
      this._milestonePlaceholder.AddChild(milestoneView);
    }

    public void ShowShineCharacterIconState()
    {
      // Passing through "default" lets "hit" restart even when the icon is already in it.
      this.CharacterIconNode.ToState("default");
      this.CharacterIconNode.ToState("hit");
    }

    public Vector2D GetCharacterIconWorldPosition() => this.CharacterIconNode.Parent.CalculateLocalToWorld(this.CharacterIconNode.TransformModel.Position);
  }
}
