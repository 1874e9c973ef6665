/*
 * Base class for input controls: it lays out an edit area supplied by the subclass next to an
 * optional column of action buttons, and runs a shared validation chain. Subclasses hold their own
 * committed value. They call OnProgrammaticSet when code assigns it and OnUserCommit when the user
 * confirms an edit; both validate and store IsValid and ValidationError, and only OnUserCommit
 * raises OnValueChanged. ValidateCandidate runs the same chain without storing anything, for
 * checking text while it is being typed.
 */
using System;

namespace lornerex.App.UI
{
	public class uiValidateValueEventArgs
	{
		public object Value { get; }
		public string ErrorMessage { get; set; }
		/// <summary>
		/// Starts valid; a validation handler marks failure by setting IsValid to false and,
		/// optionally, ErrorMessage.
		/// </summary>
		public Boolean IsValid { get; set; } = true;

		public uiValidateValueEventArgs(object value)
		{
			Value = value;
		}
	}

	public abstract class uiInputBaseSetup<T> : uiObjectSetupBase<T> where T : uiInputBaseSetup<T>
	{
		protected uiInputBase input;

		protected uiInputBaseSetup(uiInputBase input) : base(input)
		{
			this.input = input;
		}

		public T IsRequired(bool required = true)
		{
			input.IsRequired = required;
			// The cast through object returns the derived setup type, so chained calls keep the
			// subclass's own methods.
			return (T)(object)this;
		}

		public T IsReadOnly(bool readOnly = true)
		{
			input.IsReadOnly = readOnly;
			return (T)(object)this;
		}

		public T OnValueChanged(Action<uiInputBase> handler)
		{
			input.OnValueChanged += handler;
			return (T)(object)this;
		}

		public T OnValidate(Action<uiInputBase, uiValidateValueEventArgs> handler)
		{
			input.OnValidate += handler;
			return (T)(object)this;
		}

		public T Action(string caption = null, Action<uiButton> onClick = null, RES_BITMAP image = null)
		{
			input.AddAction(caption, image, onClick);
			return (T)(object)this;
		}
	}

	public abstract class uiInputBase : uiObject
	{
		private bool isReadOnly;

		protected abstract uiObject CreateEditArea();

		public abstract object GetValue();
		public abstract void SetValue(object value);

		public bool IsValid { get; private set; } = true;

		protected uiInputBase(string classes = null, uiStyle style = null) : base(classes, style)
		{
			// Design runs inside the base constructor, before the derived constructor body, so
			// CreateEditArea must not depend on anything that body sets up.
			Design();

			Style.Apply<uiInputBase>(this, classes);
		}

		public uiObject EditArea { get; private set; }
		public uiObject ActionsContainer { get; private set; }

		/// <summary>
		/// Dlouhodobě (deklarativně) se nemodifikuje, proto jen v konstruktoru.
		/// </summary>
		private void Design()
		{
			Setup
			.Layout_Flow()
			.Width_ContentOrFit()
			.Height_Content()
			.Spacing("0.2x")
			.Grid(2, 1, uiSizeMode.Content, uiSizeMode.Content)
			.GridCol(0, uiSizeMode.ContentOrFit, 1f, 0, float.MaxValue, true)
			;

			EditArea = CreateEditArea();
			EditArea.Setup.Layout_Grid(0, 0, 1, 1, uiAlign.Stretch);

			// The actions column stays hidden until AddAction adds the first button.
			ActionsContainer = Add<uiObject>(o => o.Setup.Layout_Grid(1, 0, 1, 1).Width_Content().Height_Content().Spacing("0.2x").Hide());
		}

		public object Value
		{
			get { return GetValue(); }
			set { SetValue(value); }
		}

		public string ValidationError { get; private set; }
		public Boolean IsRequired { get; set; }
		public event Action<uiInputBase, uiValidateValueEventArgs> OnValidate;

		public bool Validate()
		{
			return ValidateAndStore(GetValue());
		}

		public bool ValidateCandidate(object candidate, out string error)
		{
			return RunValidationChain(candidate, out error);
		}

		protected virtual bool ValidateInternal(object value, out string error)
		{
			error = null;
			return true;
		}

		protected virtual bool IsValueEmpty(object value)
		{
			if (value == null) return true;
			if (value is string s) return string.IsNullOrWhiteSpace(s);
			return false;
		}

		private bool ValidateAndStore(object value)
		{
			var ok = RunValidationChain(value, out var error);

			bool wasValid = IsValid;
			IsValid = ok;
			ValidationError = error;

			// OnIsValidChanged fires only on a transition, not when a value is revalidated with
			// the same result.
			if (wasValid != ok) OnIsValidChanged();

			return ok;
		}

		protected virtual void OnIsValidChanged() { }

		private bool RunValidationChain(object value, out string error)
		{
			error = null;

			// The checks stop at the first failure: required but empty, then the subclass's
			// ValidateInternal, then the OnValidate handlers.
			if (IsRequired && IsValueEmpty(value))
			{
				error = "Hodnota je povinná";
				return false;
			}

			if (!ValidateInternal(value, out error))
				return false;

			if (OnValidate != null)
			{
				// All handlers receive the same args object, so the IsValid value left after the
				// last handler decides the outcome.
				var ea = new uiValidateValueEventArgs(value);
				OnValidate(this, ea);
				if (!ea.IsValid)
				{
					error = ea.ErrorMessage;
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Vyvolá se, když uživatel hodnotu změní v rámci UI prvku.
		/// </summary>
		public event Action<uiInputBase> OnValueChanged;

		protected void OnProgrammaticSet(object value)
		{
			ValidateAndStore(value);
		}

		protected void OnUserCommit(object value)
		{
			ValidateAndStore(value);
			OnValueChanged?.Invoke(this);
		}

		public virtual void RevertToCommitted()
		{
			// Re-applies the committed value through SetValue, which also revalidates it.
			SetValue(GetValue());
		}

		public virtual bool IsReadOnly
		{
			get { return isReadOnly; }
			set
			{
				isReadOnly = value;
			}
		}

		public uiButton AddAction(string caption = null, RES_BITMAP image = null, Action<uiButton> onClick = null)
		{
			var btn = ActionsContainer.Add<uiButton>(bt =>
			{
				bt.Setup.Layout_Flow();

				if (caption != null) bt.Caption = caption;
				if (image != null) bt.SetImage(image);

				// The click event delivers a tile, which is cast back to the button for the
				// caller's handler.
				if (onClick != null)
					bt.OnClick += tile => onClick((uiButton)tile);
			});

			ActionsContainer.IsVisible = true;
			Invalidate_Layout();
			return btn;
		}
	}
}
