/*
 * Displays a bitmap inside a UI element under one of several size modes, with effect, tiling and
 * nine-slice options. uiImageSetup is a chainable front end that writes into uiImage and its three
 * settings objects. Each settings object calls back into Invalidate_Layout through an OnChanged
 * action that uiImage.Design wires up. LayoutMeasure turns the bitmap's pixel size and the
 * available space into a requested size. PrePaint then picks one of four painters (standard,
 * cover, tiled or nine-slice) to draw into the padded area. Nothing is measured or drawn while the
 * bitmap or its Image is null.
 */
using System;
using lornerex.App;
using SkiaSharp;

namespace lornerex.App.UI
{
	//--------------------------------------------------------------------------------------------------

	public class uiImageTileSettings
	{
		/// <summary>
		/// Tile lattice values as PaintTiled reads them: the offset shifts the whole lattice,
		/// spacing is added to each step, and a tile size of 0 means the bitmap's own dimension.
		/// </summary>
		private float offsetX;
		private float offsetY;
		private float spacingX;
		private float spacingY;
		private float tileWidth;
		private float tileHeight;

		/// <summary>
		/// Design sets this to Invalidate_Layout. Every setter below invokes it only when the
		/// stored value really changes, so writing the same number again causes no relayout.
		/// </summary>
		internal Action OnChanged { get; set; }

		public float OffsetX { get => offsetX; set { if (offsetX != value) { offsetX = value; OnChanged?.Invoke(); } } }
		public float OffsetY { get => offsetY; set { if (offsetY != value) { offsetY = value; OnChanged?.Invoke(); } } }
		public float SpacingX { get => spacingX; set { if (spacingX != value) { spacingX = value; OnChanged?.Invoke(); } } }
		public float SpacingY { get => spacingY; set { if (spacingY != value) { spacingY = value; OnChanged?.Invoke(); } } }
		/// <summary>
		/// Negative sizes are stored as 0, which LayoutMeasure and PaintTiled treat as "use the
		/// bitmap's natural size"; for example, -5 stores 0.
		/// </summary>
		public float TileWidth { get => tileWidth; set { var v = Math.Max(0, value); if (tileWidth != v) { tileWidth = v; OnChanged?.Invoke(); } } }
		public float TileHeight { get => tileHeight; set { var v = Math.Max(0, value); if (tileHeight != v) { tileHeight = v; OnChanged?.Invoke(); } } }
	}

	//--------------------------------------------------------------------------------------------------

	public class uiImageNineSliceSettings
	{
		/// <summary>
		/// Border insets measured on the source bitmap and reused unchanged as destination border
		/// widths. PaintNineSlice further caps each one at half the bitmap's width or height.
		/// </summary>
		private float left;
		private float top;
		private float right;
		private float bottom;

		internal Action OnChanged { get; set; }

		/// <summary>
		/// Negative insets are stored as 0, and OnChanged fires only when the clamped value differs
		/// from the stored one.
		/// </summary>
		public float Left { get => left; set { var v = Math.Max(0, value); if (left != v) { left = v; OnChanged?.Invoke(); } } }
		public float Top { get => top; set { var v = Math.Max(0, value); if (top != v) { top = v; OnChanged?.Invoke(); } } }
		public float Right { get => right; set { var v = Math.Max(0, value); if (right != v) { right = v; OnChanged?.Invoke(); } } }
		public float Bottom { get => bottom; set { var v = Math.Max(0, value); if (bottom != v) { bottom = v; OnChanged?.Invoke(); } } }

		/// <summary>
		/// Writes all four insets and raises OnChanged at most once, instead of once per side as
		/// four property writes would.
		/// </summary>
		public void SetAll(float value)
		{
			var v = Math.Max(0, value);
			var changed = left != v || top != v || right != v || bottom != v;
			left = v; top = v; right = v; bottom = v;
			if (changed) OnChanged?.Invoke();
		}

		/// <summary>
		/// Follows the same single-notification rule as SetAll, clamping each side on its own;
		/// Set(-3, 4, 4, 4) stores 0, 4, 4, 4.
		/// </summary>
		public void Set(float left, float top, float right, float bottom)
		{
			var l = Math.Max(0, left);
			var t = Math.Max(0, top);
			var r = Math.Max(0, right);
			var b = Math.Max(0, bottom);
			var changed = this.left != l || this.top != t || this.right != r || this.bottom != b;
			this.left = l; this.top = t; this.right = r; this.bottom = b;
			if (changed) OnChanged?.Invoke();
		}
	}

	//--------------------------------------------------------------------------------------------------

	public class uiImageSetup
		: uiObjectSetupBase<uiImageSetup>
	{
		/// <summary>
		/// Each chained method writes straight into this image or into its Effect, TileSettings or
		/// NineSlice objects and returns the setup. The implicit conversion below hands back the
		/// image at the end of a chain.
		/// </summary>
		private uiImage image;

		public uiImageSetup(uiImage image) : base(image)
		{
			this.image = image;
		}

		public static implicit operator uiImage(uiImageSetup s) => s.image;

		public uiImageSetup Mode(uiImageSizeMode mode) { image.SizeMode = mode; return this; }
		public uiImageSetup ScaleImage(float scale) { image.ScaleImage = scale; return this; }
		public uiImageSetup Rotation(float degrees) { image.RotateImage = degrees; return this; }

		public uiImageSetup ContentAlign(uiImageAlign horizontal, uiImageAlign vertical)
		{
			image.ContentHAlign = horizontal;
			image.ContentVAlign = vertical;
			return this;
		}

		public uiImageSetup ContentAlignH(uiImageAlign align) { image.ContentHAlign = align; return this; }
		public uiImageSetup ContentAlignV(uiImageAlign align) { image.ContentVAlign = align; return this; }
		public uiImageSetup PixelAlign(bool align = true) { image.AlignToPixels = align; return this; }

		/// <summary>
		/// Effect writes go to the uiImageEffect instance whose OnChanged callback Design connects
		/// to Invalidate_Layout.
		/// </summary>
		public uiImageSetup Opacity(float opacity) { image.Effect.Opacity = opacity; return this; }
		public uiImageSetup GrayScale(bool enabled = true) { image.Effect.GrayScale = enabled; return this; }
		public uiImageSetup Tint(SKColor color) { image.Effect.Tint = color; return this; }
		public uiImageSetup Blur(float radius) { image.Effect.Blur = radius; return this; }
		public uiImageSetup Brightness(float value) { image.Effect.Brightness = value; return this; }
		public uiImageSetup Contrast(float value) { image.Effect.Contrast = value; return this; }
		public uiImageSetup Saturation(float value) { image.Effect.Saturation = value; return this; }

		/// <summary>
		/// These are two separate property writes, so changing both coordinates can raise OnChanged
		/// twice.
		/// </summary>
		public uiImageSetup TileOffset(float x, float y) { image.TileSettings.OffsetX = x; image.TileSettings.OffsetY = y; return this; }
		/// <summary>
		/// The string overloads convert each argument with image.ParseValue and then make the same
		/// numeric writes.
		/// </summary>
		public uiImageSetup TileOffset(string x, string y) { image.TileSettings.OffsetX = image.ParseValue(x); image.TileSettings.OffsetY = image.ParseValue(y); return this; }
		public uiImageSetup TileSpacing(float x, float y) { image.TileSettings.SpacingX = x; image.TileSettings.SpacingY = y; return this; }
		public uiImageSetup TileSpacing(string x, string y) { image.TileSettings.SpacingX = image.ParseValue(x); image.TileSettings.SpacingY = image.ParseValue(y); return this; }
		public uiImageSetup TileSize(float width, float height) { image.TileSettings.TileWidth = width; image.TileSettings.TileHeight = height; return this; }
		public uiImageSetup TileSize(string width, string height) { image.TileSettings.TileWidth = image.ParseValue(width); image.TileSettings.TileHeight = image.ParseValue(height); return this; }

		public uiImageSetup NineSlice(float all) { image.NineSlice.SetAll(all); return this; }
		public uiImageSetup NineSlice(string all) { image.NineSlice.SetAll(image.ParseValue(all)); return this; }
		public uiImageSetup NineSlice(float left, float top, float right, float bottom) { image.NineSlice.Set(left, top, right, bottom); return this; }
		public uiImageSetup NineSlice(string left, string top, string right, string bottom) { image.NineSlice.Set(image.ParseValue(left), image.ParseValue(top), image.ParseValue(right), image.ParseValue(bottom)); return this; }
		/// <summary>
		/// The horizontal value goes to left and right and the vertical value to top and bottom, in
		/// a single Set call.
		/// </summary>
		public uiImageSetup NineSlice(float horizontal, float vertical) { image.NineSlice.Set(horizontal, vertical, horizontal, vertical); return this; }
		public uiImageSetup NineSlice(string horizontal, string vertical) { var h = image.ParseValue(horizontal); var v = image.ParseValue(vertical); image.NineSlice.Set(h, v, h, v); return this; }

		public uiImageSetup Bitmap(uiBitmapResource source) { image.Bitmap = source; return this; }
		/// <summary>
		/// Routes through the image's Load methods; with the byte[] overload, a null array clears
		/// the bitmap instead of loading one.
		/// </summary>
		public uiImageSetup Bitmap(RES_BITMAP resource) { image.LoadFromImage(resource); return this; }
		public uiImageSetup Bitmap(byte[] data) { image.LoadFromMemory(data); return this; }
		public uiImageSetup Bitmap_Embedded(string pattern) { image.LoadFromAssembly(pattern); return this; }
		public uiImageSetup Bitmap_File(string path) { image.Bitmap = uiBitmapResource.FromFile(path); return this; }
		public uiImageSetup Bitmap_Web(string url) { image.LoadFromWeb(url); return this; }
	}

	//--------------------------------------------------------------------------------------------------

	[dataComponent("Image")]
	public class uiImage
		: uiObject
	{
		/// <summary>
		/// Backing field for Bitmap. Measure and paint code read bitmap.Image directly and treat a
		/// null bitmap or a null Image as nothing to show.
		/// </summary>
		private uiBitmapResource bitmap;
		private float rotateImage = 0;
		private uiImageSizeMode sizeMode = uiImageSizeMode.Fit;
		/// <summary>
		/// A percentage: 100 means natural size, and it becomes a multiplier by dividing by 100.
		/// </summary>
		private float scaleImage = 100;
		private uiImageAlign contentHAlign = uiImageAlign.Center;
		private uiImageAlign contentVAlign = uiImageAlign.Center;
		private bool alignToPixels = true;

		/// <summary>
		/// Each settings object is created once per image and never replaced, so the callbacks
		/// wired in Design stay attached.
		/// </summary>
		public uiImageEffect Effect { get; } = new uiImageEffect();
		public uiImageTileSettings TileSettings { get; } = new uiImageTileSettings();
		public uiImageNineSliceSettings NineSlice { get; } = new uiImageNineSliceSettings();

		//--------------------------------------------------------------------------------------------------

		public uiImage(string classes = null, uiStyle? style = null)
		: base(classes, style)
		{
			// Design must run before Style.Apply so that Setup exists and the change callbacks are
			// wired when class styles set properties.
			Design();
			Style.Apply(this, classes);
		}

		//--------------------------------------------------------------------------------------------------

		public uiImageSetup Setup { get; private set; }

		public void Design()
		{
			// Sets a default size of "1h" by "1h" before styles run, then connects all three
			// settings objects to layout invalidation. Calling Design again replaces Setup and
			// reassigns the same callbacks.
			Setup = new uiImageSetup(this);
			Setup.Size("1h", "1h");
			Effect.OnChanged = Invalidate_Layout;
			TileSettings.OnChanged = Invalidate_Layout;
			NineSlice.OnChanged = Invalidate_Layout;
		}

		//--------------------------------------------------------------------------------------------------
		// PROPERTIES
		//--------------------------------------------------------------------------------------------------

		[dataProperty("Source")]
		public uiBitmapResource Bitmap
		{
			get => bitmap;
			set
			{
				// Assigning the same resource again does nothing. A non-null resource gets
				// Invalidate_Layout registered as its OnLoaded callback instead of an immediate
				// invalidation, while clearing the bitmap invalidates at once.
				if (bitmap == value) return;
				bitmap = value;
				if (bitmap != null)
				{
					bitmap.OnLoaded(() => Invalidate_Layout());
				}
				else
				{
					Invalidate_Layout();
				}
			}
		}

		//--------------------------------------------------------------------------------------------------

		[dataProperty("SizeMode")]
		public uiImageSizeMode SizeMode
		{
			get => sizeMode;
			// Unlike the settings objects, these setters invalidate on every write, even when the
			// value does not change.
			set { sizeMode = value; Invalidate_Layout(); }
		}

		//--------------------------------------------------------------------------------------------------

		[dataProperty("Scale")]
		public float ScaleImage
		{
			get => scaleImage;
			set { scaleImage = value; Invalidate_Layout(); }
		}

		//--------------------------------------------------------------------------------------------------

		[dataProperty("Rotation")]
		public float RotateImage
		{
			get => rotateImage;
			set { rotateImage = value; Invalidate_Layout(); }
		}

		public uiImageAlign ContentHAlign
		{
			get => contentHAlign;
			set { contentHAlign = value; Invalidate_Layout(); }
		}

		public uiImageAlign ContentVAlign
		{
			get => contentVAlign;
			set { contentVAlign = value; Invalidate_Layout(); }
		}

		public bool AlignToPixels
		{
			get => alignToPixels;
			set { alignToPixels = value; Invalidate_Layout(); }
		}

		//--------------------------------------------------------------------------------------------------

		public void LoadFromAssembly(string pattern) { Bitmap = uiBitmapResource.FromEmbeddedResource(pattern); }
		/// <summary>
		/// A null array clears Bitmap rather than reaching uiBitmapResource.FromData.
		/// </summary>
		public void LoadFromMemory(byte[] data) { if (data == null) { Bitmap = null; return; } Bitmap = uiBitmapResource.FromData(data); }
		public void LoadFromImage(RES_BITMAP resource) { Bitmap = resource.Bitmap; }
		public void LoadFromWeb(string url) { Bitmap = uiBitmapResource.FromWeb(url); }

		//--------------------------------------------------------------------------------------------------
		//--------------------------------------------------------------------------------------------------

		private SKSize ApplyScale(float width, float height)
		{
			// Example: ScaleImage 150 turns a 40x20 bitmap into 60x30.
			var scale = ScaleImage / 100f;
			return new SKSize(width * scale, height * scale);
		}

		protected override uiMeasureResult LayoutMeasure(uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
		{
			// With no bitmap or a null Image, the element measures as zero by zero.
			if (bitmap?.Image == null) return new uiMeasureResult(0, 0, -1);

			var natW = bitmap.Image.Width;
			var natH = bitmap.Image.Height;

			// Tile/TileScaled/NineSlice: natural size (scaled)
			switch (SizeMode)
			{
				// Original, Tile and NineSlice ask for the scaled natural size whatever the
				// available space. The SKSize results convert implicitly to uiMeasureResult.
				case uiImageSizeMode.Original:
				case uiImageSizeMode.Tile:
					return ApplyScale(natW, natH);

				case uiImageSizeMode.TileScaled:
					{
						// A tile dimension of 0 falls back to the bitmap's. For example, TileWidth
						// 0 and TileHeight 16 on a 32x32 bitmap measure 32x16 before scaling.
						var tw = TileSettings.TileWidth > 0 ? TileSettings.TileWidth : natW;
						var th = TileSettings.TileHeight > 0 ? TileSettings.TileHeight : natH;
						return ApplyScale(tw, th);
					}

				case uiImageSizeMode.NineSlice:
					return ApplyScale(natW, natH);

				case uiImageSizeMode.Fill:
				case uiImageSizeMode.Cover:
					// Fill and Cover take exactly the available box, ignoring ScaleImage, when
					// both axes are fixed; otherwise they fall back to the scaled natural size.
					if (!availableWidth.Auto && !availableHeight.Auto)
						return new SKSize(availableWidth.Value, availableHeight.Value);
					return ApplyScale(natW, natH);

				case uiImageSizeMode.FitWidth:
					if (!availableWidth.Auto)
					{
						// Keeps the aspect ratio: a 200x100 bitmap in width 50 gives s = 0.25 and
						// 50x25, and ScaleImage then multiplies both.
						var s = availableWidth.Value / natW;
						return ApplyScale(availableWidth.Value, natH * s);
					}
					return ApplyScale(natW, natH);

				case uiImageSizeMode.FitHeight:
					if (!availableHeight.Auto)
					{
						var s = availableHeight.Value / natH;
						return ApplyScale(natW * s, availableHeight.Value);
					}
					return ApplyScale(natW, natH);

				case uiImageSizeMode.Fit:
				default:
					// An auto axis counts as unlimited through float.MaxValue, so the fixed axis
					// decides the factor. Example: a 200x100 bitmap with width 100 and auto height
					// gives scaleW 0.5 and a huge scaleH, so sf = 0.5 and the result is 100x50
					// before ScaleImage. When there is more space than the natural size, sf
					// exceeds 1 and the image grows.
					if (availableWidth.Auto && availableHeight.Auto)
						return ApplyScale(natW, natH);
					var aw = availableWidth.Auto ? float.MaxValue : availableWidth.Value;
					var ah = availableHeight.Auto ? float.MaxValue : availableHeight.Value;
					var scaleW = aw / natW;
					var scaleH = ah / natH;
					var sf = Math.Min(scaleW, scaleH);
					return ApplyScale(natW * sf, natH * sf);
			}
		}

		//--------------------------------------------------------------------------------------------------
		//--------------------------------------------------------------------------------------------------

		protected override void PrePaint(SKCanvas c)
		{
			base.PrePaint(c);

			if (bitmap?.Image == null) return;

			var padding = GetPaddingRect();
			var w = padding.Width;
			var h = padding.Height;

			// Moves the origin to the padding corner so each painter works in 0..w by 0..h client
			// coordinates; this translate is not undone here.
			c.Translate(padding.Left, padding.Top);

			// One paint built from Effect serves every draw call of this pass and is disposed
			// afterwards.
			using (var paint = CreatePaint())
			{
				if (rotateImage != 0)
				{
					// The rotation pivots around the centre of the padded area. Save and Restore
					// are used only when a rotation is set, so the rotation does not outlast this
					// method.
					c.Save();
					c.RotateDegrees(rotateImage, w / 2, h / 2);
				}

				switch (SizeMode)
				{
					case uiImageSizeMode.Tile:
					case uiImageSizeMode.TileScaled:
						PaintTiled(c, paint, w, h);
						break;
					case uiImageSizeMode.NineSlice:
						PaintNineSlice(c, paint, w, h);
						break;
					case uiImageSizeMode.Cover:
						PaintCover(c, paint, w, h);
						break;
					// Original, Fill, FitWidth, FitHeight and Fit all go through
					// CalculateDestRect.
					default:
						PaintStandard(c, paint, w, h);
						break;
				}

				if (rotateImage != 0) c.Restore();
			}
		}

		//--------------------------------------------------------------------------------------------------

		private SKPaint CreatePaint()
		{
			// uiFill builds the paint from the current Effect values, so effect changes show on
			// the next paint.
			return uiFill.CreateImagePaint(Effect);
		}

		/// <summary>
		/// Linear filtering with linear mipmaps, shared by every draw call of all images.
		/// </summary>
		private static readonly SKSamplingOptions Sampling = new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear);

		/// <summary>
		/// Sizes the destination for the non-tiled, non-cover modes in client coordinates, then
		/// places it inside the client box by the content alignment.
		/// </summary>
		private SKRect CalculateDestRect(float clientWidth, float clientHeight)
		{
			var bw = (float)bitmap.Image.Width;
			var bh = (float)bitmap.Image.Height;
			var scaleMul = ScaleImage / 100f;

			float destW, destH;
			switch (SizeMode)
			{
				case uiImageSizeMode.Original:
					destW = bw * scaleMul;
					destH = bh * scaleMul;
					break;
				case uiImageSizeMode.Fill:
					destW = clientWidth;
					destH = clientHeight;
					break;
				case uiImageSizeMode.FitWidth:
					destW = clientWidth;
					// Width always spans the client, while ScaleImage multiplies only the height
					// derived from the aspect ratio.
					destH = (bh / bw) * clientWidth * scaleMul;
					break;
				case uiImageSizeMode.FitHeight:
					destH = clientHeight;
					destW = (bw / bh) * clientHeight * scaleMul;
					break;
				default:
					// Example: a 200x100 bitmap in 100x100 at ScaleImage 100 gives s = min(0.5, 1)
					// = 0.5 and a 100x50 result; with Center vertical alignment, top = (100 - 50)
					// / 2 = 25.
					var s = Math.Min(clientWidth / bw, clientHeight / bh) * scaleMul;
					destW = bw * s;
					destH = bh * s;
					break;
			}

			float left;
			switch (ContentHAlign)
			{
				case uiImageAlign.Start: left = 0; break;
				// When the image is wider than the client, End and Center give negative offsets,
				// so the overflow extends past the left edge.
				case uiImageAlign.End: left = clientWidth - destW; break;
				case uiImageAlign.Center: left = (clientWidth - destW) / 2; break;
				default: left = 0; break;
			}

			float top;
			switch (ContentVAlign)
			{
				case uiImageAlign.Start: top = 0; break;
				case uiImageAlign.End: top = clientHeight - destH; break;
				case uiImageAlign.Center: top = (clientHeight - destH) / 2; break;
				default: top = 0; break;
			}

			// Snap to whole pixels so the bitmap is composited 1:1 against the
			// device grid.
			if (AlignToPixels)
			{
				// MathF.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4; size and
				// position are rounded separately.
				left = MathF.Round(left);
				top = MathF.Round(top);
				destW = MathF.Round(destW);
				destH = MathF.Round(destH);
			}

			return new SKRect(left, top, left + destW, top + destH);
		}

		private void PaintStandard(SKCanvas c, SKPaint paint, float clientWidth, float clientHeight)
		{
			var dest = CalculateDestRect(clientWidth, clientHeight);
			c.DrawImage(bitmap.Image, dest, Sampling, paint);
		}

		private void PaintCover(SKCanvas c, SKPaint paint, float clientWidth, float clientHeight)
		{
			// Scales by the larger of the two ratios so the bitmap covers the whole client area,
			// and crops the overflow on the source side rather than clipping the canvas.
			var bw = (float)bitmap.Image.Width;
			var bh = (float)bitmap.Image.Height;
			var scaleX = clientWidth / bw;
			var scaleY = clientHeight / bh;
			var scale = Math.Max(scaleX, scaleY);

			var scaledW = bw * scale;
			var scaledH = bh * scale;

			float srcX = 0, srcY = 0;
			float srcW = bw, srcH = bh;

			if (scaledW > clientWidth)
			{
				// excess is measured in source pixels. Example: a 200x100 bitmap into 100x100
				// gives scale = max(0.5, 1) = 1, scaledW 200 and excess 100. Center then gives
				// srcX 50 and srcW 100, so source columns 50..150 fill the destination.
				var excess = (scaledW - clientWidth) / scale;
				float offset;
				switch (ContentHAlign)
				{
					case uiImageAlign.Start: offset = 0; break;
					case uiImageAlign.End: offset = excess; break;
					// Any alignment other than Start or End crops evenly from both sides.
					default: offset = excess / 2; break;
				}
				srcX = offset;
				srcW = bw - excess;
			}
			if (scaledH > clientHeight)
			{
				var excess = (scaledH - clientHeight) / scale;
				float offset;
				switch (ContentVAlign)
				{
					case uiImageAlign.Start: offset = 0; break;
					case uiImageAlign.End: offset = excess; break;
					default: offset = excess / 2; break;
				}
				srcY = offset;
				srcH = bh - excess;
			}

			var src = new SKRect(srcX, srcY, srcX + srcW, srcY + srcH);
			// This mode uses neither ScaleImage nor AlignToPixels; the destination is always the
			// full client box.
			var dst = new SKRect(0, 0, clientWidth, clientHeight);
			c.DrawImage(bitmap.Image, src, dst, Sampling, paint);
		}

		private void PaintTiled(SKCanvas c, SKPaint paint, float clientWidth, float clientHeight)
		{
			// Repeats the bitmap over the client area on a lattice whose step is tile size plus
			// spacing, starting from the tile offset.
			var bw = (float)bitmap.Image.Width;
			var bh = (float)bitmap.Image.Height;

			float tileW, tileH;
			if (SizeMode == uiImageSizeMode.TileScaled)
			{
				tileW = TileSettings.TileWidth > 0 ? TileSettings.TileWidth : bw;
				tileH = TileSettings.TileHeight > 0 ? TileSettings.TileHeight : bh;
			}
			else
			{
				tileW = bw;
				tileH = bh;
			}

			// ScaleImage scales the tiles but not the spacing or the offset.
			var scaleMul = ScaleImage / 100f;
			tileW *= scaleMul;
			tileH *= scaleMul;

			var spacingX = TileSettings.SpacingX;
			var spacingY = TileSettings.SpacingY;
			var offsetX = TileSettings.OffsetX;
			var offsetY = TileSettings.OffsetY;

			// Normalize offset so the tile lattice covers [0, clientW/H)
			var stepX = Math.Abs(tileW + spacingX);
			// Math.Abs keeps the step positive even when negative spacing exceeds the tile size.
			var stepY = Math.Abs(tileH + spacingY);
			// Moves the start to the first lattice position at or before 0. Example: with step 50
			// and offset 30, 30 % 50 = 30 > 0, so startX becomes -20 and tiles land at -20, 30,
			// 80. The C# remainder keeps the dividend's sign, so an offset of -70 gives -20
			// directly.
			var startX = offsetX % stepX;
			if (startX > 0) startX -= stepX;
			var startY = offsetY % stepY;
			if (startY > 0) startY -= stepY;

			for (var ty = startY; ty < clientHeight; ty += stepY)
			{
				for (var tx = startX; tx < clientWidth; tx += stepX)
				{
					var dest = new SKRect(tx, ty, tx + tileW, ty + tileH);
					// optimization: skip if not visible
					if (dest.Right < 0 || dest.Bottom < 0 || dest.Left > clientWidth || dest.Top > clientHeight)
						continue;

					c.DrawImage(bitmap.Image, dest, Sampling, paint);
				}
			}
		}

		/// <summary>
		/// Splits the bitmap into a 3x3 grid by the insets. The four corners are drawn at their
		/// source size, the edges are stretched along one axis and the centre along both, so the
		/// grid fills the client area.
		/// </summary>
		private void PaintNineSlice(SKCanvas c, SKPaint paint, float clientWidth, float clientHeight)
		{
			var bw = (float)bitmap.Image.Width;
			var bh = (float)bitmap.Image.Height;

			var sl = NineSlice.Left;
			var st = NineSlice.Top;
			var sr = NineSlice.Right;
			var sb = NineSlice.Bottom;

			// Each inset is capped at half the bitmap's dimension so opposite strips cannot
			// overlap; on a 30-pixel-wide bitmap, Left 20 becomes 15.
			sl = Math.Min(sl, bw / 2);
			sr = Math.Min(sr, bw / 2);
			st = Math.Min(st, bh / 2);
			sb = Math.Min(sb, bh / 2);

			// Destination borders equal the source insets, so corners are never scaled, and this
			// mode ignores ScaleImage.
			var dl = sl;
			var dt = st;
			var dr = sr;
			var db = sb;

			var sx0 = 0f;
			var sy0 = 0f;
			var sx1 = sl;
			var sy1 = st;
			var sx2 = bw - sr;
			var sy2 = bh - sb;
			var sw0 = sl;
			var sh0 = st;
			var sw1 = sx2 - sx1;
			var sh1 = sy2 - sy1;

			var dx0 = 0f;
			var dy0 = 0f;
			var dx1 = dl;
			var dy1 = dt;
			var dx2 = clientWidth - dr;
			var dy2 = clientHeight - db;
			var dw0 = dl;
			var dh0 = dt;
			// Example: with bw 30, insets of 10 and client width 100, the source middle is 10 wide
			// and the destination middle is 90 - 10 = 80, so that column is stretched eightfold.
			var dw1 = dx2 - dx1;
			var dh1 = dy2 - dy1;

			// When the client is smaller than the two borders combined, the middle row or column
			// collapses to 0 and DrawSlice skips it.
			if (dw1 < 0) dw1 = 0;
			if (dh1 < 0) dh1 = 0;

			// top-left
			DrawSlice(c, paint, sx0, sy0, sw0, sh0, dx0, dy0, dw0, dh0);
			// top-center
			DrawSlice(c, paint, sx1, sy0, sw1, sh0, dx1, dy0, dw1, dh0);
			// top-right
			DrawSlice(c, paint, sx2, sy0, sr, sh0, clientWidth - dr, dy0, dr, dh0);
			// middle-left
			DrawSlice(c, paint, sx0, sy1, sw0, sh1, dx0, dy1, dw0, dh1);
			// center
			DrawSlice(c, paint, sx1, sy1, sw1, sh1, dx1, dy1, dw1, dh1);
			// middle-right
			DrawSlice(c, paint, sx2, sy1, sr, sh1, clientWidth - dr, dy1, dr, dh1);
			// bottom-left
			DrawSlice(c, paint, sx0, sy2, sw0, sb, dx0, clientHeight - db, dw0, db);
			// bottom-center
			DrawSlice(c, paint, sx1, sy2, sw1, sb, dx1, clientHeight - db, dw1, db);
			// bottom-right
			DrawSlice(c, paint, sx2, sy2, sr, sb, clientWidth - dr, clientHeight - db, dr, db);
		}

		private void DrawSlice(SKCanvas c, SKPaint paint,
			float srcX, float srcY, float srcW, float srcH,
			float dstX, float dstY, float dstW, float dstH)
		{
			// Empty or negative slices are skipped, which happens for zero insets and for a
			// collapsed middle row or column.
			if (srcW <= 0 || srcH <= 0 || dstW <= 0 || dstH <= 0) return;
			var src = new SKRect(srcX, srcY, srcX + srcW, srcY + srcH);
			var dst = new SKRect(dstX, dstY, dstX + dstW, dstY + dstH);
			c.DrawImage(bitmap.Image, src, dst, Sampling, paint);
		}
	}
}
