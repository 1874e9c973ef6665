/*
 * Converts a progress fraction from 0 to 1 into whole percents and hands it to a subclass hook,
 * either animated or static. SetProgress always starts from 0, so an animated call replays the
 * fill from empty. ResetAsync animates from full back to 0. The animation time scales with the
 * distance covered.
 */
using System.Threading.Tasks;
using BB.Features.Views;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Main.Views.Components
{
	internal abstract class AlbumProgressComponentBase : IAlbumProgressComponent
	{
		/// <summary>
		/// A full 0 to 1 sweep lasts 4000 ms, e.g. 0 to 0.25 takes 1000 ms.
		/// </summary>
		private const int FullProgressAnimationDurationMs = 4000;

		private const int DefaultPercent = 0;
		private const int CompletedPercent = 100;

		private const double DefaultPercentD = 0;
		private const double CompletedPercentD = 1;

		/// <summary>
		/// E.g. 42 gives "42%".
		/// </summary>
		protected const string PercentFormat = "{0}%";
		
		protected readonly ContainerNode Root;
		protected readonly AbstractTextRendererNode PercentTextNode;

		protected AlbumProgressComponentBase(ContainerNode root)
		{
			Root = root;
			PercentTextNode = Root.FindById<AbstractTextRendererNode>("percent_num");
		}

		public void Reset()
		{
			// Only the text is reset; the bar hook is not called.
			PercentTextNode.SetText(string.Format(PercentFormat, DefaultPercent));
		}
		
		public Task ResetAsync()
		{
			return SetProgressAsync(CompletedPercentD, DefaultPercentD, AppearanceEffect.Animated);
		}

		/// <summary>
		/// async void gives the caller nothing to await; only ResetAsync returns a task.
		/// </summary>
		public async void SetProgress(double progress, AppearanceEffect effect)
		{
			await SetProgressAsync(DefaultPercentD, progress, effect);
		}
		
		private Task SetProgressAsync(double startValue, double endValue, AppearanceEffect effect)
		{
			// The cast truncates, e.g. 0.456 gives 45.
			int startPercent = (int)(100 * startValue);
			int endPercent = (int)(100 * endValue);
			switch (effect)
			{
				case AppearanceEffect.Animated:
					var duration = (int)(FullProgressAnimationDurationMs * System.Math.Abs(startValue - endValue));
					return SetAnimatedProgressAsync(startValue, endValue, startPercent, endPercent, duration);
				case AppearanceEffect.Static:
					return SetStaticProgressAsync(endValue, endPercent);
				default:
					// Effects other than Animated and Static change nothing.
					return TaskUtils.CompletedTask;
			}
		}

		protected abstract Task SetAnimatedProgressAsync(double startValue, double endValue, int startPercent, int endPercent, int duration);
		protected abstract Task SetStaticProgressAsync(double value, int percent);
	}
}
