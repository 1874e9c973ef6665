/*
 * Final-phase part of the progress widget: it sets the final path progress bar and restarts the
 * character icon's "hit" state. It also reports where in world space the fly target sits, using
 * the "fly_target" node rather than the icon.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFireProgressWidgetFinalPhaseComponent : ICatchAndFireProgressWidgetFinalPhaseComponent, ICatchAndFireProgressWidgetCharacterIconComponent
  {
    private readonly ProgressBarNode _progress;
    private readonly AbstractNode _flyTargetNode;

    public CatchAndFireProgressWidgetFinalPhaseComponent(AbstractNode rootNode)
    {
      this._progress = rootNode.FindById<ProgressBarNode>("path_progress_final");
      this._flyTargetNode = rootNode.FindById("fly_target");
      this.CharacterIconNode = rootNode.FindById<ControlNode>("bar_hit");
    }

    public ControlNode CharacterIconNode { get; }

    public void SetProgress(int minValue, float value, int maxValue) => this._progress.Numeric.SetValues((float) minValue, value, (float) maxValue);

    public void ShowShineCharacterIconState()
    {
      // Going through "default" first lets "hit" be entered again even when the icon is already in
      // that state.
      this.CharacterIconNode.ToState("default");
      this.CharacterIconNode.ToState("hit");
    }

    /// <summary>
    /// The fly target's local position is converted to world space through its parent's transform.
    /// </summary>
    public Vector2D GetCharacterIconWorldPosition() => this._flyTargetNode.Parent.CalculateLocalToWorld(this._flyTargetNode.TransformModel.Position);
  }
}
