/*
 * Implements a focusable tile that picks its colors from a state (disabled, pressed, hover or
 * normal) and a checked flag, and draws a focus bar along its bottom edge. It raises OnClick for
 * left-mouse and finger clicks and for Space or Enter, and toggles IsChecked first when auto-check
 * is on. When RepeatMode is not Single, Animate fires clicks while the tile is held: one at once,
 * then more after RepeatDelayMs. The following release is then swallowed.
 */
using System;
using System.Linq;
using lornerex.App;
using lornerex.App.UI;
using SkiaSharp;
using System.Diagnostics.CodeAnalysis;

namespace lornerex.App.UI
{
	[dataComponent("Tile")]
	[dataContainer("Children", 10000)]
	public class uiTile : uiObject
	{
		#region Tile interface for design
		public uiTileSetup Setup { get; private set; }

		public int RepeatDelayMs { get; set; } = 500;
		public int RepeatIntervalMs { get; set; } = 100;
		public int RepeatMinIntervalMs { get; set; } = 25;
		/// <summary>
		/// Each accelerated repeat multiplies the interval by this factor, for example 100, then
		/// 85, then 72.25 ms, until it reaches RepeatMinIntervalMs.
		/// </summary>
		public float RepeatAcceleration { get; set; } = 0.85f;
		#endregion

		public uiTile (string classes = null, uiStyle style = null) : base (classes, style)
		{
			Setup = new uiTileSetup(this);

			IsFocusable = true;

			Padding = ParseThickness(Theme.Padding);
			Rounding = 0;

			ColorNormalBack = Theme.Color_ButtonBackground;
			ColorHoverBack = Theme.Color_ButtonBackgroundHover;
			ColorPressedBack = Theme.Color_ButtonBackgroundPressed;
			ColorDisabledBack = Theme.Color_ButtonBackgroundDisabled;

			ColorNormalFore = Theme.Color_ButtonForeground;
			ColorHoverFore = Theme.Color_ButtonForegroundHover;
			ColorPressedFore = Theme.Color_ButtonForegroundPressed;
			ColorDisabledFore = Theme.Color_ButtonForegroundDisabled;

			ColorCheckedBack = Theme.Color_Focus;
			ColorCheckedFore = SKColors.White;

			Width.Request.Mode = uiSizeMode.Content;
			Height.Request.Mode = uiSizeMode.Content;

			// Styles are applied last, after the theme defaults above, so they can replace those
			// values.
			Style.Apply<uiTile>(this, classes);
		}

		public SKColor ColorNormalBack { get; set; }
		public SKColor ColorNormalFore { get; set; }
		public SKColor ColorHoverBack { get; set; }
		public SKColor ColorHoverFore { get; set; }
		public SKColor ColorPressedBack { get; set; }
		public SKColor ColorPressedFore { get; set; }
		public SKColor ColorDisabledBack { get; set; }
		public SKColor ColorDisabledFore { get; set; }

		public SKColor ColorCheckedBack { get; set; }
		public SKColor ColorCheckedFore { get; set; }

		public void PerformClick ()
		{
			// This goes through RaiseClick, so an auto-check toggle happens here too.
			RaiseClick();
		}

		#region Checked State
		bool isChecked = false;

		public event Action<uiTile> OnCheckedChanged;

		public bool IsChecked
		{
			get {
				return isChecked;
			}
			set {
				// The event and the repaint happen only on a real change.
				if (isChecked != value)
				{
					isChecked = value;
					OnCheckedChanged?.Invoke(this);
					Invalidate();
				}
			}
		}

		public bool IsAutoCheckOn { get; set; }
		#endregion

		#region State Visualization
		public enum TileState { Normal, Hover, Pressed, Disabled }
		public TileState CurrentState
		{
			get {
				// Disabled takes priority over everything else. Pressed needs the pointer to be
				// over the tile while it is touched, so dragging off while holding gives Normal.
				if (!IsEnabledInHierarchy) return TileState.Disabled;
				if (IsMouseOver && IsTouched) return TileState.Pressed;
				if (IsMouseOver) return TileState.Hover;
				return TileState.Normal;
			}
		}

		protected SKColor GetStateBack()
		{
			// Checked colors show in the normal and hover states. The pressed and disabled states
			// ignore the checked flag.
			if (isChecked&&CurrentState==TileState.Normal)
				return ColorCheckedBack;

			switch (CurrentState)
			{
				case TileState.Disabled: return ColorDisabledBack;
				case TileState.Pressed:  return ColorPressedBack;
				case TileState.Hover:    return isChecked ? ColorCheckedBack : ColorHoverBack;
				default:                 return ColorNormalBack;
			}
		}

		protected SKColor GetStateFore()
		{
			if (isChecked && CurrentState == TileState.Normal)
				return ColorCheckedFore;

			switch (CurrentState)
			{
				case TileState.Disabled: return ColorDisabledFore;
				case TileState.Pressed:  return ColorPressedFore;
				case TileState.Hover:    return isChecked ? ColorCheckedFore : ColorHoverFore;
				default:                 return ColorNormalFore;
			}
		}
		#endregion

		protected override void BeginPaint (SKCanvas c)
		{
			// The background is set again from the state on every paint, so state changes only
			// need an Invalidate.
			ColorBackground = GetStateBack();
			base.BeginPaint(c);
		}

		protected override void PostPaint (SKCanvas c)
		{
			base.PostPaint(c);
			if (IsFocused)
			{
				var clientRect = GetClientRect();
				// The bar's height comes from the theme, and it is drawn inside the client rect
				// along its bottom edge.
				float h = Theme.ParseValue(Theme.TextInput_FocusHeight);

				using (var paint = new SKPaint())
				{
					paint.IsAntialias=true;
					paint.Color=Theme.Color_Focus;
					paint.IsStroke=false;
					c.DrawRect(clientRect.Left, clientRect.Bottom-h, clientRect.Width, h, paint);
				}
			}
		}

		#region Event Handling
		public event Action<uiTile> OnClick;

		protected virtual void RaiseClick()
		{
			if (IsAutoCheckOn)
			{
				// The toggle happens before OnClick, so handlers already see the new checked
				// state.
				IsChecked = !IsChecked;
			}
			OnClick?.Invoke(this);
		}

		public override void Click (uiEvent_Click evt, ref bool handled)
		{
			if (!IsEnabledInHierarchy) return;
			// Other buttons are ignored and left unhandled.
			if (evt.Source!=uiTouchSource.MouseLeft && evt.Source != uiTouchSource.Finger) return;

			base.Click(evt, ref handled);

			// If we are holding down a button to repeat, on up event don't operate (already in trigger mode)
			if (repeatFired)
			{
				// Clearing the flag means only one release is swallowed per hold.
				repeatFired = false;
				handled = true;
				return;
			}

			RaiseClick();
			handled=true;
		}

		public override void KeyPress (uiKeyInfo keyInfo, uiObject.EventParams prms)
		{
			if (keyInfo.KeyCode==uiKeys.Space || keyInfo.KeyCode==uiKeys.Enter)
			{
				// A disabled tile passes Space and Enter on to the base handler.
				if (IsEnabledInHierarchy)
				{
					RaiseClick();
					prms.Handled=true;
					return;
				}
			}

			base.KeyPress(keyInfo, prms);
		}
		#endregion

		#region Repeat Button Logic
		bool repeatActive;
		DateTime repeatNextFireTime;
		float repeatCurrentInterval;
		bool repeatFired;

		public uiRepeatMode RepeatMode { get; set; }

		public override void Animate (uiAnimationContext ac)
		{
			base.Animate(ac);
			if (RepeatMode==uiRepeatMode.Single) return;

			// Releasing, moving off or disabling ends the hold, and the next press starts again
			// with the full delay.
			if (!IsTouched || !IsMouseOver || !IsEnabledInHierarchy)
			{
				repeatActive=false;
			}
			else
			{
				if (!repeatActive)
				{
					repeatActive=true;
					repeatFired=true;
					// The interval is reset for each new hold, so acceleration does not carry over
					// between holds.
					repeatCurrentInterval = RepeatIntervalMs;
					repeatNextFireTime = DateTime.UtcNow.AddMilliseconds(RepeatDelayMs);

					RaiseClick();
					Invalidate();
				}
				else
				{
					if (DateTime.UtcNow>=repeatNextFireTime)
					{
						RaiseClick();

						if (RepeatMode==uiRepeatMode.Accelerating)
						{
							repeatCurrentInterval = Math.Max(RepeatMinIntervalMs, repeatCurrentInterval * RepeatAcceleration);
						}

						// The cast drops the fraction: a 72.25 ms interval waits 72 ms. The stored
						// interval keeps the fraction for the next multiply.
						repeatNextFireTime = DateTime.UtcNow.AddMilliseconds((int)repeatCurrentInterval);
					}

					// The tile repaints on every animation pass while held, whether or not a click
					// fired.
					Invalidate();
				}
			}
		}
		#endregion
	}
}
