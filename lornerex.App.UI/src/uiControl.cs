/*
 * Builds a labeled form control from three parts: an optional caption text, an input that a
 * subclass supplies, and an optional description text. A generic fluent setup class wraps it, and
 * each setup method sets one control property and returns the setup typed as the concrete
 * subclass. The constructor creates the parts, forwards the input's change and validation events
 * as the control's own events, and lays them out. Each caption setter rebuilds the grid for top,
 * right or left placement. Value, validation, required and read-only state go to the input, with
 * fallbacks when it is missing.
 */
using System;
using lornerex.App;
using lornerex.App.UI;
using SkiaSharp;

namespace lornerex.App.UI
{
	#region uiControlBaseSetup
	/// <summary>
	/// The self-referencing constraint lets each subclass setup pass itself as T, so a chain such
	/// as Caption(...).Hint(...) keeps the subclass type and its extra methods.
	/// </summary>
	public class uiControlBaseSetup<T> : uiObjectSetupBase<T>
		where T : uiControlBaseSetup<T>
	{
		/// <summary>
		/// Kept as uiControlBase so these methods can reach control members without casting.
		/// </summary>
		protected uiControlBase control;

		public uiControlBaseSetup (uiControlBase control) : base (control)
		{
			this.control=control;
		}

		public T Caption (string value)
		{
			control.CaptionText = value;
			return (T)this;
		}

		public T Caption (lornerex.App.Localization.bbLoc loc)
		{
			// The callback sets CaptionText, so the caption follows whatever strings LocBind
			// delivers to it.
			control.LocBind(loc, s => control.CaptionText=s);
			return (T)(object)this;
		}

		public T CaptionPosition (uiControlCaptionPosition position)
		{
			control.CaptionPosition = position;
			return (T)this;
		}

		public T CaptionWidth (float width)
		{
			control.CaptionWidth = width;
			return (T)this;
		}

		public T CaptionWidth (string width)
		{
			// The text is converted with the control's ParseValue, and the resulting number goes
			// through the same setter as the float overload.
			control.CaptionWidth = control.ParseValue(width);
			return (T)this;
		}

		public T CaptionMultiline (bool value = true)
		{
			control.CaptionMultiline = value;
			return (T)this;
		}

		public T Description (string value)
		{
			control.DescriptionText = value;
			return (T)this;
		}

		public T IsReadOnly (bool value = true)
		{
			control.IsReadOnly = value;
			return (T)this;
		}

		public T IsRequired (bool value = true)
		{
			control.IsRequired = value;
			return (T)this;
		}

		public T Action (string caption = null, Action<uiButton> action = null, RES_BITMAP image = null)
		{
			// The parameters are reordered here because AddAction takes the image before the click
			// handler.
			control.AddAction(caption, image, action);
			return (T)this;
		}
	}
	#endregion

	#region uiControlBase
	public abstract class uiControlBase : uiObject
	{
		/// <summary>
		/// The base constructor calls this through Design, so an override runs before the subclass
		/// constructor body and cannot rely on fields that body assigns.
		/// </summary>
		protected abstract uiInputBase CreateInput ();

		private string captionText = string.Empty;
		private uiControlCaptionPosition captionPosition;
		private float captionWidth;
		private bool captionMultiline;
		public uiThickness CaptionTopPadding { get; set; } = new uiThickness(0f);
		public uiThickness CaptionLeftPadding { get; set; } = new uiThickness(0f);

		private string descriptionText = string.Empty;

		protected uiControlBase (string classes = null, uiStyle style = null) : base(classes, style)
		{
			// Design runs first so that all three parts exist before the styles for this type are
			// applied.
			Design();

			Style.Apply<uiControlBase>(this, classes);
		}

		public uiText CaptionControl { get; private set; }
		public uiInputBase Input { get; private set; }
		public uiText DescriptionControl { get; private set; }

		void Design ()
		{
			// Default Autolayout Flow
			Setup.
				Layout_Flow().
				Width_ContentOrFit().
				Height_Content().
				Spacing("0.2x").
				Padding(Theme.ControlPadding);

			// Create subcontrols
			CaptionControl = Add<uiText>();
			CaptionControl.IsVisible = false;

			// The subclass is expected to add the input as a child itself, because the result is
			// only stored here and not added again.
			Input = CreateInput();

			DescriptionControl = Add<uiText>();
			DescriptionControl.IsVisible = false;

			// Bind events
			Input.OnValueChanged += _ => RaiseValueChanged();
			// The validation arguments are passed through unchanged, but the sender becomes this
			// control instead of the input.
			Input.OnValidate += (inp, args) => OnValidate?.Invoke(this, args);

			UpdateControlLayout();
		}

		void DesignTopCaption ()
		{
			// Two-by-two grid: the caption takes the first row across both cells, the input and
			// description share the second row, and the input's column is the one set to expand.
			Setup.Grid(2, 2, uiSizeMode.Content, uiSizeMode.Content, 1, 1).GridCol(0, uiSizeMode.ContentOrFit, 1f);

			// A multiline caption may fill the width and wrap. Otherwise it keeps its text width
			// on one line.
			if (captionMultiline)
			{
				CaptionControl.Setup.
					Layout_Grid(0, 0, 2, 1).
					Width_ContentOrFit().
					Height_Content().
					ColorForeground(Theme.Color_ControlCaption).
					Padding(Theme.ControlCaptionTopPadding).
					SingleLine(false);
			}
			else
			{
				CaptionControl.Setup.
					Layout_Grid(0, 0, 2, 1).
					Width_Content().
					Height_Content().
					ColorForeground(Theme.Color_ControlCaption).
					Padding(Theme.ControlCaptionTopPadding).
					SingleLine(true);
			}
			Input.Setup.
				Layout_Grid(0, 1, 1, 1, uiAlign.Stretch);

			DescriptionControl.Setup.
				Layout_Grid(1, 1).
				Width_Content().
				Height_Content().
				ColorForeground(Theme.Color_ControlDescription).
				SingleLine(true);

			// Invalidate_Layout is needed because the Setup calls only change layout settings.
			Invalidate_Layout();
		}

		void DesignLeftCaption ()
		{
			// Three cells in one row: caption, input and description. The input's column is the
			// one that expands.
			Setup.Grid(3, 1, uiSizeMode.Content, uiSizeMode.Content, 1, 1).GridCol(1, uiSizeMode.ContentOrFit, 1f);

			// A fixed width takes priority over the multiline choice, which then only decides
			// wrapping. For example, CaptionWidth(120) with multiline off gives a single-line
			// caption 120 wide.
			if (captionWidth>0)
			{
				// Fixed width
				CaptionControl.Setup.
					Layout_Grid(0, 0).
					Width(captionWidth).
					Height_Content().
					ColorForeground(Theme.Color_ControlCaption).
					Padding(Theme.ControlCaptionLeftPadding).
					SingleLine(!captionMultiline);
			}
			else if (captionMultiline)
			{
				// Expanding to fill the column
				CaptionControl.Setup.
					Layout_Grid(0, 0).
					Width_ContentOrFit().
					Height_Content().
					ColorForeground(Theme.Color_ControlCaption).
					Padding(Theme.ControlCaptionLeftPadding).
					SingleLine(false);
			}
			else
			{
				// Not multiline, shrink to minimum width
				CaptionControl.Setup.
					Layout_Grid(0, 0).
					Width_Content().
					Height_Content().
					ColorForeground(Theme.Color_ControlCaption).
					Padding(Theme.ControlCaptionLeftPadding).
					SingleLine(true);
			}

			Input.Setup.
				Layout_Grid(1, 0, 1, 1, uiAlign.Stretch);

			DescriptionControl.Setup.
				Layout_Grid(2, 0).
				Width_Content().
				Height_Content().
				ColorForeground(Theme.Color_ControlDescription).
				SingleLine(true);

			Invalidate_Layout();
		}

		void DesignRightCaption ()
		{
			// Three columns in one row: input, caption after it, and description.
			Setup.Grid(3, 1, uiSizeMode.Content, uiSizeMode.Content, 1, 1).GridCol(1, uiSizeMode.ContentOrFit, 1f);

			// CaptionWidth is not used in this layout. Here the input gets no stretch alignment,
			// and the expanding column holds the caption.
			Input.Setup.
				Layout_Grid(0, 0);

			CaptionControl.Setup.
				Layout_Grid(1, 0).
				Width_Content().
				Height_Content().
				ColorForeground(Theme.Color_ControlCaption).
				Padding(Theme.ControlCaptionLeftPadding).
				SingleLine(!captionMultiline);

			DescriptionControl.Setup.
				Layout_Grid(2, 0).
				Width_Content().
				Height_Content().
				ColorForeground(Theme.Color_ControlDescription).
				SingleLine(true);

			Invalidate_Layout();
		}

		protected virtual void UpdateControlLayout ()
		{
			// Any other position value falls to the left layout.
			if (captionPosition==uiControlCaptionPosition.Top)
				DesignTopCaption();
			else if (captionPosition==uiControlCaptionPosition.Right)
				DesignRightCaption();
			else
				DesignLeftCaption();
		}

		public string CaptionText
		{
			get { return captionText; }
			set {
				// An equal value returns early, which skips the layout rebuild.
				if (captionText!=value)
				{
					captionText = value;
					CaptionControl.Text=value;
					CaptionControl.IsVisible = !string.IsNullOrEmpty(value);
					// The whole layout is rebuilt so that caption size and wrapping are set up
					// again for the new visibility.
					UpdateControlLayout();
				}
			}
		}

		public uiControlCaptionPosition CaptionPosition
		{
			get { return captionPosition; }
			set {
				if (captionPosition!=value)
				{
					captionPosition = value;
					UpdateControlLayout();
				}
			}
		}

		public float CaptionWidth
		{
			get { return captionWidth; }
			set {
				if (captionWidth!=value)
				{
					captionWidth = value;
					UpdateControlLayout();
				}
			}
		}

		public bool CaptionMultiline
		{
			get { return captionMultiline; }
			set {
				if (captionMultiline!=value)
				{
					captionMultiline = value;
					UpdateControlLayout();
				}
			}
		}

		public string DescriptionText
		{
			get { return descriptionText; }
			set {
				if (descriptionText!=value)
				{
					descriptionText = value;
					DescriptionControl.Text=value;
					DescriptionControl.IsVisible = !string.IsNullOrEmpty(value);
					// Only a relayout is requested, because the description's placement does not
					// depend on its text.
					Invalidate_Layout();
				}
			}
		}

		public object Value
		{
			get { return Input?.Value; }
			// When there is no input, the getter returns null and the setter does nothing.
			set { if (Input!=null) Input.Value=value; }
		}

		public bool IsValid => Input?.IsValid ?? true;
		public string ValidationError => Input?.ValidationError;
		public bool IsRequired
		{
			get { return Input?.IsRequired ?? false; }
			set { if (Input!=null) Input.IsRequired=value; }
		}

		public bool IsReadOnly
		{
			get { return Input?.IsReadOnly ?? false; }
			set { if (Input!=null) Input.IsReadOnly = value; }
		}

		public bool Validate () => Input?.Validate() ?? true;
		public void RevertToCommitted () => Input?.RevertToCommitted();

		public uiButton AddAction (string caption = null, RES_BITMAP image = null, Action<uiButton> onClick = null)
		{
			// Unlike the other forwarding members, this one does not check Input for null.
			return Input.AddAction(caption, image, onClick);
		}

		public virtual object GetValue () => Input?.Value;
		public virtual void SetValue (object value)
		{
			if (Input!=null) Input.Value=value;
		}

		public event Action<uiControlBase> OnValueChanged;
		public event Action<uiControlBase, uiValidateValueEventArgs> OnValidate;

		protected void RaiseValueChanged ()
		{
			OnValueChanged?.Invoke(this);
		}
	}
	#endregion
}
