/*
 * Provides the fluent setup for uiControlDateTime. Each method sets one property of the date-time
 * control and returns the setup for chaining, on top of the shared caption methods. An implicit
 * conversion turns a finished chain back into the control.
 */
using System;
using lornerex.App;
using lornerex.App.UI;
using SkiaSharp;

namespace lornerex.App.UI
{
	public class uiControlDateTimeSetup : uiControlBaseSetup<uiControlDateTimeSetup>
	{
		private uiControlDateTime dtControl;

		public uiControlDateTimeSetup (uiControlDateTime control) : base(control)
		{
			dtControl=control;
		}

		public static implicit operator uiControlDateTime (uiControlDateTimeSetup s)
		{
			return s.dtControl;
		}

		public uiControlDateTimeSetup Value (DateTime? value)
		{
			dtControl.Value = value;
			return this;
		}

		public uiControlDateTimeSetup WithTime (bool withTime = true)
		{
			dtControl.WithTime = withTime;
			return this;
		}

		public uiControlDateTimeSetup CustomFormat (string format)
		{
			dtControl.CustomFormat = format;
			return this;
		}

		public uiControlDateTimeSetup CalendarCaption (string caption)
		{
			dtControl.CalendarCaption = caption;
			return this;
		}

		public uiControlDateTimeSetup Range (DateTime? min, DateTime? max)
		{
			// Both bounds are always assigned together, so passing null for one clears that bound.
			dtControl.MinDate = min;
			dtControl.MaxDate = max;
			return this;
		}

		public uiControlDateTimeSetup IsUtcValue (bool utc = true)
		{
			dtControl.IsUtcValue = utc;
			return this;
		}

		public uiControlDateTimeSetup Hint (string value)
		{
			dtControl.Hint = value;
			return this;
		}

		public uiControlDateTimeSetup OnChanged (Action<uiControlDateTime> handler)
		{
			// Each call adds another wrapper that casts the sender back to uiControlDateTime.
			dtControl.OnValueChanged += ctrl => handler((uiControlDateTime)ctrl);
			return this;
		}
	}
}
