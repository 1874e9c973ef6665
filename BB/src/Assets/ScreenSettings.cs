/*
 * Derives the game coordinate system from the display mode and a fixed resource height. Width
 * follows the screen aspect ratio, clamped between Aspect4X3 and Aspect19D5X9, and the rectangle's
 * X origin is moved left by half the excess over the Aspect3X2 default width. The constructor
 * fixes these widths and calls Update, which can run again on display changes and keeps the
 * previous values when either dimension is zero.
 */
using System;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Platform;
using XLog;

namespace BB.Assets
{
	public class ScreenSettings
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ScreenSettings));

		private readonly int _maxResourceWidth;
		private readonly int _minResourceWidth;

		public readonly int ResolutionHeight;

		public Rectangle CoordinateSystem;
		public readonly int DefaultWidth;
		public RectangleF Projection;

		public ScreenSettings(DisplayMode displayMode, int resourceHeight)
		{
			ResolutionHeight = resourceHeight;
			_minResourceWidth = Convert.ToInt32(Math.Round(ResolutionHeight * AspectRatio.Aspect4X3.Ratio));
			_maxResourceWidth = Convert.ToInt32(Math.Round(ResolutionHeight * AspectRatio.Aspect19D5X9.Ratio));
			DefaultWidth = Convert.ToInt32(Math.Round(ResolutionHeight * AspectRatio.Aspect3X2.Ratio));
			Update(displayMode);
		}

		public void Update(DisplayMode displayMode)
		{
			if (displayMode.Width == 0 || displayMode.Height == 0)
				return;

			var currentAspectRatio = new AspectRatio(
				$"{displayMode.Width}x{displayMode.Height}",
				(float) displayMode.Width / displayMode.Height
			);
			Log.Info(
				$"Game screen resolved. {displayMode.Width}x{displayMode.Height}, {currentAspectRatio}"
			);

			var resourceWidth = Convert.ToInt32(Math.Round(ResolutionHeight * currentAspectRatio.Ratio));
			// Out-of-range ratios use the precomputed bound widths instead.
			if (currentAspectRatio.LessThan4X3)
				resourceWidth = _minResourceWidth;
			else if (currentAspectRatio.MoreThan19D5X9) resourceWidth = _maxResourceWidth;

			// E.g. height 1080 on a 1920x1080 screen gives width 1920; against a default of 1620
			// the origin becomes X -150.
			var projectionMoveX = CalculateHalfDelta(resourceWidth, DefaultWidth);

			CoordinateSystem = new Rectangle(-projectionMoveX, 0, resourceWidth, ResolutionHeight);
			Projection = new RectangleF(CoordinateSystem);
			Log.Info(
				$"CoordinateSystem is calculated. {CoordinateSystem.Width}x{CoordinateSystem.Height}"
			);
		}

		/// <summary>
		/// Integer division truncates, and a negative result (x below y) moves the origin right.
		/// </summary>
		private static int CalculateHalfDelta(int x, int y)
		{
			return (x - y) / 2;
		}
	}
}
