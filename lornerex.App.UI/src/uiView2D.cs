using System.Linq;
using lornerex.App;
using lornerex.App.UI;
using SkiaSharp;

namespace lornerex.App.UI
{
	public class uiView2DSetup : uiObjectSetupBase<uiView2DSetup>
	{
		private uiView2D view;

		public uiView2DSetup (uiView2D view) : base(view)
		{
			this.view=view;
		}

		/// <summary>
		/// Lets a fluent setup chain be assigned directly to a uiView2D variable.
		/// </summary>
		public static implicit operator uiView2D (uiView2DSetup s)
		{
			return s.view;
		}

		#region Viewport Properties
		public uiView2DSetup ViewPosition (float x, float y)
		{
			view.ViewPosition = new SKPoint(x, y);
			return this;
		}
		public uiView2DSetup ViewZoom (float zoom)
		{
			view.ViewZoom = zoom;
			return this;
		}
		public uiView2DSetup ViewZoomLimits (float min, float max)
		{
			view.ViewZoomMin=min;
			view.ViewZoomMax=max;
			return this;
		}
		public uiView2DSetup ViewZoomStep (float step)
		{
			view.ViewZoomStep=step;
			return this;
		}
		#endregion

		public uiView2DSetup PaintWorld (uiView2D.PaintWorldHandler handler)
		{
			view.OnPaintWorld+=handler;
			return this;
		}
	}

	/// <summary>
	/// 2D infinite pan and zoom viewport autolayout control
	/// </summary>
	[dataComponent("View2D")]
	public class uiView2D : uiObject
	{
		private SKPoint viewPosition = new SKPoint(0, 0);
		private float viewZoom = 1.0f;
		private float viewZoomMin = 0.01f;
		private float viewZoomMax = 100.0f;

		public uiView2D (string classes = null, uiStyle style = null) : base(classes, style)
		{
			Setup = new uiView2DSetup(this);

			// Configure parent overrides
			Setup.Layout_Dock_Fill();
			// World drawing is unbounded, so anything outside the pane must be clipped.
			IsClip = true; // Strictly clip contents outside the visible pane

			// Child transformation container that handles translation and scale
			Content = this.Add<uiObject>(content => {
				// The content container sits at the origin; its Matrix, set in Animate, places
				// children in world space.
				content.Setup.Layout_Absolute(0, 0).Size_Fit();
			});
			Content.IsClip = false;
			Style.Apply<uiView2D>(this, classes);
		}

		#region Interface for Design

		public uiView2DSetup Setup { get; private set; }
		public uiObject Content { get; private set; }

		/// <summary>
		/// Zoom step for each step of the mouse wheel
		/// </summary>
		public float ViewZoomStep { get; set; } = 1.2f;

		/// <summary>
		/// FlipX, usually 1.0f, -1.0f for flip horizontally
		/// </summary>
		public float FlipX { get; set; } = 1.0f;
		/// <summary>
		/// FlipY, usually 1.0f, -1.0f for flip vertically
		/// </summary>
		public float FlipY { get; set; } = 1.0f;
		#endregion

		/// <summary>
		/// The center position in virtual/world space to look at, or move viewport.
		/// </summary>
		public SKPoint ViewPosition
		{
			get { return viewPosition; }
			set {
				if (viewPosition==value) return;
				viewPosition = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Global viewport zoom multiplier factor.
		/// </summary>
		public float ViewZoom
		{
			get { return viewZoom; }
			set {
				if (value < viewZoomMin) value = viewZoomMin;
				if (value > viewZoomMax) value = viewZoomMax;
				// Compared after clamping, so an out-of-range value that clamps to the current
				// zoom causes no repaint.
				if (viewZoom==value) return;
				viewZoom = value;
				Invalidate();
			}
		}

		public float ViewZoomMin {
			get { return viewZoomMin; }
			set {
				viewZoomMin=value;
				// Reassigning the current zoom runs it through the clamp in the ViewZoom setter
				// with the new limit.
				ViewZoom=viewZoom; // Re-clamp current zoom
			}
		}

		public float ViewZoomMax {
			get { return viewZoomMax; }
			set {
				viewZoomMax=value;
				ViewZoom=viewZoom; // Re-clamp current zoom
			}
		}

		/// <summary>
		/// Calculates the forward SKMatrix mapping World Space coordinates to local Screen coordinates.
		/// </summary>
		public SKMatrix CalculateMatrix()
		{
			var matPos = SKMatrix.CreateTranslation(-ViewPosition.X, -ViewPosition.Y);
			var matZoom = SKMatrix.CreateScale(FlipX*ViewZoom, FlipY*ViewZoom);
			var matMid = SKMatrix.CreateTranslation(Width.Size / 2f, Height.Size / 2f);

			// Order is translate to the view center, scale and flip, then shift to the middle of
			// the pane. With ViewPosition (10,0), zoom 2 and width 200, world x 10 maps to screen
			// x 100.
			return matPos.PostConcat(matZoom).PostConcat(matMid);
		}

		/// <summary>
		/// Calculates the inverse SKMatrix mapping local Screen coordinates back to World Space.
		/// </summary>
		public SKMatrix CalculateInvertedMatrix()
		{
			return CalculateMatrix().Invert();
		}

		/// <summary>
		/// Converts a screen point (relative to the viewport boundaries) into World Space coordinates.
		/// </summary>
		public SKPoint ScreenToWorld (SKPoint point)
		{
			return CalculateInvertedMatrix().MapPoint(point);
		}

		/// <summary>
		/// Converts a world space point into screen (viewport) space coordinates.
		/// </summary>
		public SKPoint WorldToScreen (SKPoint point)
		{
			return CalculateMatrix().MapPoint(point);
		}

		/// <summary>
		/// Computes the axis-aligned world box bounding the entire visible screen window.
		/// </summary>
		public SKRect WorldRect
		{
			get {
				SKRect cr = GetPaddingRect();
				var mInv = CalculateInvertedMatrix();

				SKPoint pTL = mInv.MapPoint(cr.Left, cr.Top);
				SKPoint pBR = mInv.MapPoint(cr.Right, cr.Bottom);

				// With a negative flip the corners swap, so the rectangle is standardized to keep
				// Left below Right and Top below Bottom.
				return new SKRect(pTL.X, pTL.Y, pBR.X, pBR.Y).Standardized;
			}
		}


		/// <summary>
		/// Keeps track of our content's internal coordinate transformation using a relative matrix.
		/// </summary>
		public override void Animate (uiAnimationContext ac)
		{
			base.Animate(ac);
			// Recomputed every frame so child objects follow pan, zoom and size changes.
			Content.Matrix = CalculateMatrix();
		}

		// ---------- Viewport Transformation Helpers -----------

		/// <summary>
		/// Pan-moves the view coordinates by a world-space delta.
		/// </summary>
		public void ViewMove (float dx , float dy)
		{
			ViewPosition = new SKPoint(viewPosition.X+dx, viewPosition.Y+dy);
		}

		/// <summary>
		/// Zooms the viewport in/out while keeping a specified screen point anchored (e.g. scaling toward cursor).
		/// </summary>
		public void ViewScaleAt (float koef, SKPoint localPoint)
		{
			SKPoint wp = ScreenToWorld(localPoint);
			// The zoom may be clamped, so the anchor correction is measured after the fact rather
			// than derived from koef.
			ViewZoom = viewZoom * koef;
			SKPoint wpNow = ScreenToWorld(localPoint);
			// Shifting by the drift keeps the world point under localPoint fixed on screen.
			ViewMove(wp.X-wpNow.X, wp.Y-wpNow.Y);
		}

		/// <summary>
		/// Centers the viewport on a specific world coordinate rectangle bounds.
		/// </summary>
		public void ViewCenterTo (SKRect worldRect)
		{
			ViewPosition = new SKPoint(worldRect.Left+worldRect.Width / 2f, worldRect.Top+worldRect.Height / 2f);
		}

		/// <summary>
		/// Adjusts Zoom and Position so that the given world rectangle fit perfectly inside the current viewport boundaries.
		/// An optional borderKoef enlarges the rectangle on each side by (borderKoef - 1) of its size.
		/// </summary>
		public void ViewFitToRect (SKRect worldRect, float borderKoef = 1.05f)
		{
			// Centering runs first, so a zero-size or empty rectangle still moves the view even
			// though zoom stays unchanged.
			ViewCenterTo(worldRect);

			if (worldRect.Width <= 0 || worldRect.Height <= 0) return;
			if (borderKoef>0)
			{
				// Enlarges both sides: with 1.05 and width 100, each side grows by 5, giving 110
				// in total.
				float dw = worldRect.Width * (borderKoef - 1f);
				float dh = worldRect.Height * (borderKoef - 1f);
				worldRect.Left-=dw;
				worldRect.Right+=dw;
				worldRect.Top-=dh;
				worldRect.Bottom+=dh;
			}

			var cr = GetPaddingRect();
			if (cr.Width <= 0 || cr.Height <= 0) return;

			float rx = cr.Width/worldRect.Width;
			float ry = cr.Height/worldRect.Height;

			// The smaller ratio is used so the whole rectangle fits on both axes; the result still
			// passes through the zoom limits.
			ViewZoom = (rx<ry) ? rx : ry;
		}

		#region Input Events
		public override void Move (uiEvent_Move evt, ref bool handled)
		{
			// Keyboard delta fallback
			if (evt.Source == uiTouchSource.Key)
			{
				base.Move(evt, ref handled);
				return;
			}

			// Drag positions are converted into world space, so the pan follows the pointer at any
			// zoom level.
			var m = CalculateInvertedMatrix();
			SKPoint pStart = m.MapPoint(evt.StartPosition);
			SKPoint pEnd = m.MapPoint(evt.EndPosition);

			// Negated so the content moves with the pointer rather than the camera.
			ViewMove(-(pEnd.X-pStart.X), -(pEnd.Y-pStart.Y));
			handled=true;
		}

		public override void Scroll (int delta, uiObject.EventParams prms)
		{
			// A zoom out divides by the step so one notch in and one notch out cancel exactly.
			float koef = (delta>0) ? ViewZoomStep : (1f/ViewZoomStep);
			ViewScaleAt(koef, MousePositionLocal);
			prms.Handled=true;
		}

		public override void Zoom (float zoomKoef, uiObject.EventParams prms)
		{
			ViewScaleAt(zoomKoef, MousePositionLocal);
			prms.Handled=true;
		}
		#endregion

		#region Customization Interface
		public delegate void PaintWorldHandler (uiView2D view, SKCanvas c, SKRect visibleWorld);

		/// <summary>
		/// Fired whenever the canvas transformation has been updated to world coordinate system.
		/// Canvas state coordinate units are 1:1 with world units.
		/// </summary>
		public event PaintWorldHandler OnPaintWorld;

		/// <summary>
		/// Virtual method called during painting phase. Draw world geometry using world units 1:1 scale!
		/// </summary>
		protected virtual void PaintWorld (SKCanvas c, SKRect visibleWorld)
		{
			OnPaintWorld?.Invoke(this, c, visibleWorld);
		}
		#endregion

		/// <summary>
		/// Injects SkiaSharp world space matrix inside our local standard pre-paint canvas scope.
		/// </summary>
		protected override void PrePaint (SKCanvas c)
		{
			base.PrePaint(c);

			// Save canvas state to protect standard enclosing paints
			using (new SKAutoCanvasRestore(c, true))
			{
				// The restore scope undoes this transform so painting after the world pass keeps
				// screen coordinates.
				c.Concat(CalculateMatrix());
				PaintWorld(c, WorldRect);
			}
		}
	}

}
