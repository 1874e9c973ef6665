/*
 * Chainable setup wrapper for uiSpinner: each method writes one spinner property (style, colour,
 * speed or stroke width) and returns the setup, and the implicit conversion yields the spinner at
 * the end of a chain.
 */
using SkiaSharp;

namespace lornerex.App.UI
{
	//--------------------------------------------------------------------------------------------------

	public class uiSpinnerSetup
		: uiObjectSetupBase<uiSpinnerSetup>
	{
		private uiSpinner spinner;

		//--------------------------------------------------------------------------------------------------

		public uiSpinnerSetup(uiSpinner spinner)
			: base(spinner)
		{
			this.spinner = spinner;
		}

		public static implicit operator uiSpinner(uiSpinnerSetup s) => s.spinner;

		//--------------------------------------------------------------------------------------------------

		public uiSpinnerSetup Style(uiSpinnerStyle style) { spinner.SpinnerStyle = style; return this; }
		public uiSpinnerSetup Color(SKColor color) { spinner.SpinnerColor = color; return this; }
		public uiSpinnerSetup Speed(float speed) { spinner.Speed = speed; return this; }
		public uiSpinnerSetup Thickness(float width) { spinner.StrokeWidth = width; return this; }
	}
}
