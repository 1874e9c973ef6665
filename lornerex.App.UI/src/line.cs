/*
 * Provides a horizontal rule control and a captioned rule built from two rules and a text label.
 * uiLine strokes one line across the vertical middle of its padded area, using a colour, a width
 * and a dash pattern chosen by LineStyle. Its theme defaults can be overridden by class styles.
 * uiLineWithCaption lays its three children out in a flow, keeps their colours in step, and
 * re-flows the two lines when the caption alignment changes. Each control has a chainable Setup
 * wrapper whose implicit conversion yields the control.
 */
using lornerex.App;
using SkiaSharp;

namespace lornerex.App.UI
{
	//--------------------------------------------------------------------------------------------------
	
	public class uiLineSetup
		: uiObjectSetupBase<uiLineSetup>
	{
		private uiLine line;

		public uiLineSetup(uiLine line)
			: base(line)
		{
			this.line = line;
		}

		// Implicit operator for convenience
		public static implicit operator uiLine(uiLineSetup s) => s.line;

		// Specific Properties
		public uiLineSetup Color(SKColor color)
		{
			line.LineColor = color;
			return this;
		}

		public uiLineSetup Thickness(float width)
		{
			line.LineWidth = width;
			return this;
		}

		public uiLineSetup Style(uiLineStyle style)
		{
			line.LineStyle = style;
			return this;
		}
	}

	//--------------------------------------------------------------------------------------------------
	
	[dataComponent("Line")]
	public class uiLine
		: uiObject
	{
		public uiLine(string classes = null, uiStyle? style = null)
		: base(classes, style)
		{
			Setup = new uiLineSetup(this);
			Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center).Height("1h");
			LineColor = Theme.Color_Line;
			LineWidth = Theme.Line_Width;
			// Theme defaults are assigned before Style.Apply so that class styles can replace
			// them.
			LineStyle = Theme.Line_Style;
			Style.Apply(this, classes);
		}

		//--------------------------------------------------------------------------------------------------

		public uiLineSetup Setup { get; private set; }

		/// <summary>
		/// These are plain auto-properties, so changing them neither invalidates layout nor
		/// triggers a repaint here.
		/// </summary>
		public SKColor LineColor { get; set; }
		public float LineWidth { get; set; }
		public uiLineStyle LineStyle { get; set; }

		private SKPathEffect GetDashEffect()
		{
			switch (LineStyle)
			{
				// Each dash array alternates on and off lengths, for example 6 drawn then 4
				// skipped. A new effect is created on every call, and the caller disposes it.
				case uiLineStyle.Dashed: return SKPathEffect.CreateDash(new float[] { 6, 4 }, 0);
				case uiLineStyle.Dotted: return SKPathEffect.CreateDash(new float[] { 2, 3 }, 0);
				case uiLineStyle.DashDot: return SKPathEffect.CreateDash(new float[] { 8, 3, 2, 3 }, 0);
				// Solid and any other style return null, which leaves the paint without a path
				// effect; the using block below accepts null.
				default: return null;
			}
		}

		protected override void PrePaint(SKCanvas c)
		{
			base.PrePaint(c);

			var padding = GetPaddingRect();
			var centerY = padding.MidY;

			using (var paint = new SKPaint())
			{
				paint.IsAntialias = true;
				paint.IsStroke = true;
				paint.StrokeWidth = LineWidth;
				paint.Color = LineColor;
				// Round caps extend each dash by half the stroke width at both ends, so at thick
				// widths dots look longer than their pattern length.
				paint.StrokeCap = SKStrokeCap.Round;

				using (var effect = GetDashEffect())
				{
					paint.PathEffect = effect;
					// The line runs at padding.MidY from padding.Left to padding.Right, so the
					// element's height sets only where the line sits, not its thickness.
					c.DrawLine(padding.Left, centerY, padding.Right, centerY, paint);
				}
			}
		}
	}

	//--------------------------------------------------------------------------------------------------

	public class uiLineWithCaptionSetup
		: uiObjectSetupBase<uiLineWithCaptionSetup>
	{
		private uiLineWithCaption control;

		public uiLineWithCaptionSetup(uiLineWithCaption control)
			: base(control)
		{
			this.control = control;
		}

		// Implicit operator for convenience
		public static implicit operator uiLineWithCaption(uiLineWithCaptionSetup s) => s.control;

		public uiLineWithCaptionSetup Caption(string value)
		{
			control.CaptionText = value;
			return this;
		}

		public uiLineWithCaptionSetup Color(SKColor color)
		{
			control.LineColor = color;
			return this;
		}

		public uiLineWithCaptionSetup Alignment(uiAlign alignment)
		{
			control.CaptionAlignment = alignment;
			return this;
		}
	}

	//--------------------------------------------------------------------------------------------------
	
	[dataComponent("LineWithCaption")]
	public class uiLineWithCaption
		: uiObject
	{
		/// <summary>
		/// These children are created in the constructor and never replaced; the accessors below
		/// expose them for direct styling.
		/// </summary>
		private uiLine lineLeft;
		private uiText txtCaption;
		private uiLine lineRight;
		
		private uiAlign captionAlignment;
		private string captionText = "";

		//--------------------------------------------------------------------------------------------------

		public uiLineWithCaption(string classes = null, uiStyle? style = null)
		: base(classes, style)
		{
			// Setup must exist before the layout chain below and before Style.Apply at the end.
			Setup = new uiLineWithCaptionSetup(this);

			// Setup main container
			Setup.Layout_Flow()
				.Width_Fit()
				.Height_Content("1h")
				.Spacing("0.5x");

			// Add Left Line
			lineLeft = Add<uiLine>(o => 
			{
				o.Setup.Layout_Flow(uiAlign.Start, uiAlign.Center, false, false)
					.Width_Content("0.5h");
			});

			// Add Caption
			txtCaption = Add<uiText>(t => 
			{
				// This reads lineLeft, which is already assigned because the left line's Add
				// returns before this Add runs, so the caption starts with the left line's theme
				// colour.
				t.Setup.Layout_Flow(null, uiAlign.Center, false, false)
					.Size_Content()
					.FontSize("0.9f")
					.Text("Caption")
					.ColorForeground(lineLeft.LineColor);
			});

			// Add Right Line
			lineRight = Add<uiLine>(o => 
			{
				o.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center, false, false)
					.Width_Content("0.5h");
			});

			// Applied last so that class styles act on the finished children.
			Style.Apply(this, classes);
		}

		//--------------------------------------------------------------------------------------------------

		public uiLineWithCaptionSetup Setup { get; private set; }

		//--------------------------------------------------------------------------------------------------
		
		public uiText CaptionControl => txtCaption;
		public uiLine LineLeftControl => lineLeft;
		public uiLine LineRightControl => lineRight;
		
		//--------------------------------------------------------------------------------------------------

		public string CaptionText
		{
			get => captionText;
			set
			{
				if (captionText != value)
				{
					captionText = value;
					// Pushes the text into the child and invalidates, because the caption's
					// measured width feeds the flow.
					txtCaption.Text = value;
					Invalidate_Layout(); // Size might change
				}
			}
		}

		public SKColor LineColor
		{
			// The getter reports only the left line's colour, while the setter writes all three
			// children.
			get => lineLeft.LineColor;
			set
			{
				lineLeft.LineColor = value;
				lineRight.LineColor = value;
				txtCaption.ColorForeground = value;
			}
		}

		public uiAlign CaptionAlignment
		{
			get => captionAlignment;
			set
			{
				// Only a real change re-flows the children and invalidates layout. The constructor
				// never calls UpdateAlignment, so until then the layout set there applies.
				if (captionAlignment != value)
				{
					captionAlignment = value;
					UpdateAlignment();
					Invalidate_Layout();
				}
			}
		}

		/// <summary>
		/// Chooses which side line gets uiAlign.Start and which gets uiAlign.Stretch. Start matches
		/// the constructor's initial layout, Center gives both lines Stretch, and End mirrors
		/// Start. Any other value leaves the children unchanged.
		/// </summary>
		private void UpdateAlignment()
		{
			switch (captionAlignment)
			{
				case uiAlign.Start:
					lineLeft.Setup.Layout_Flow(uiAlign.Start, uiAlign.Center, false, false).Width_Content("0.5h");
					lineRight.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center, false, false).Width_Content("0.5h");
					break;

				case uiAlign.Center:
					lineLeft.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center, false, false).Width_Content("0.5h");
					lineRight.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center, false, false).Width_Content("0.5h");
					break;

				case uiAlign.End:
					lineLeft.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center, false, false).Width_Content("0.5h");
					lineRight.Setup.Layout_Flow(uiAlign.Start, uiAlign.Center, false, false).Width_Content("0.5h");
					break;
			}
		}
	}
}
