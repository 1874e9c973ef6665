/*
 * Shows album progress on the "main_progress" bar and the percent label. The animated path sets
 * the bar to its start value, then runs bar and label actions in parallel on the root's frame
 * pulse. The static path sets both values at once.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Albums.Common.Layout.Main.Views.Components
{
	internal class DefaultAlbumProgressComponent : AlbumProgressComponentBase
	{
		private readonly ProgressBarNode _progressNode;

		public DefaultAlbumProgressComponent(ContainerNode root) : base(root)
		{
			_progressNode = Root.FindById<ProgressBarNode>("main_progress");
		}

		protected override Task SetAnimatedProgressAsync(double startValue, double endValue, int startPercent, int endPercent, int duration)
		{
			// Bar values snap to 5% steps, but the label still animates exact percents.
			var progressValue = CalculateProgressValue(startPercent);
			var progressEndValue = CalculateProgressValue(endPercent);

			// The bar jumps to the start value first, because the bar action is given only the end
			// value.
			_progressNode.Numeric.Value = progressValue;
			var progressValueAction = new AnimateProgressBarValueAction(_progressNode, progressEndValue, duration, MathHelper.LinearFloatInterpolationDelegate);

			// It uses the same duration as the bar action, so label and bar move together.
			var percentTextAction = new AnimateTextLabelIntValueAction(PercentTextNode, 
				startPercent, endPercent, duration, MathHelper.LinearIntInterpolationDelegate,
				PercentFormat);
			
			var chainAction = new Monosyne.Actions.Parallel(progressValueAction, percentTextAction);

			return chainAction.StartActionAsync(Root.GetFramePulse());
		}

		protected override Task SetStaticProgressAsync(double value, int percent)
		{
			var progressValue = CalculateProgressValue(percent);
			_progressNode.Numeric.Value =  progressValue;
			PercentTextNode.SetText(string.Format(PercentFormat, percent));
			return TaskUtils.CompletedTask;
		}

		private static float CalculateProgressValue(int value)
		{
			// Integer division drops the remainder, e.g. 47 / 5 = 9 gives 0.45f, and 100 gives
			// 1.0f.
			return (value / 5) * 0.05f;
		}
	}
}
