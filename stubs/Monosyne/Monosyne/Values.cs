// Stand-in for the Monosyne game engine: the plain value types (vectors, sizes, rectangles, colours).
using System;

namespace Monosyne
{
    public struct Vector2D : IEquatable<Vector2D>
    {
        public float X;
        public float Y;

        public static readonly Func<Vector2D, Vector2D, float, Vector2D> LinearInterpolationDelegate = LinearInterpolation;


        public Vector2D(float x, float y)
        {
            X = x;
            Y = y;
        }


        public Vector2D(float value) : this(value, value)
        {
        }


        public Vector2D(Vector2D value) : this(value.X, value.Y)
        {
        }


        public static Vector2D Zero => new Vector2D(0, 0);

        public static Vector2D One => new Vector2D(1, 1);

        public float Length() => (float) MathF.Sqrt(X * X + Y * Y);


        public static Vector2D LinearInterpolation(Vector2D from, Vector2D to, float amount)
        {
            return new Vector2D(from.X + (to.X - from.X) * amount, from.Y + (to.Y - from.Y) * amount);
        }


        public static float Distance(Vector2D a, Vector2D b) => (a - b).Length();

        public float Distance(Vector2D other) => (this - other).Length();

        public Vector2D Normalized() => Length() > 0 ? new Vector2D(X / Length(), Y / Length()) : Zero;


        /// <summary>Angle of the line from <paramref name="from"/> to <paramref name="to"/>, in radians.</summary>
        public static float Angle(ref Vector2D from, ref Vector2D to)
        {
            return (float) MathF.Atan2(to.Y - from.Y, to.X - from.X);
        }


        public static void Normalize(ref Vector2D value, ref Vector2D result)
        {
            float length = value.Length();
            result = length > 0 ? new Vector2D(value.X / length, value.Y / length) : Zero;
        }


        public static Vector2D Multiply(Vector2D a, Vector2D b) => new Vector2D(a.X * b.X, a.Y * b.Y);

        public static Vector2D Divide(Vector2D a, Vector2D b) => new Vector2D(a.X / b.X, a.Y / b.Y);


        /// <summary>Rotates the vector by <paramref name="radians"/>.</summary>
        public static Vector2D Rotate(Vector2D value, float radians)
        {
            float cos = (float) MathF.Cos(radians);
            float sin = (float) MathF.Sin(radians);
            return new Vector2D(value.X * cos - value.Y * sin, value.X * sin + value.Y * cos);
        }


        public static Vector2D operator +(Vector2D a, Vector2D b) => new Vector2D(a.X + b.X, a.Y + b.Y);

        public static Vector2D operator -(Vector2D a, Vector2D b) => new Vector2D(a.X - b.X, a.Y - b.Y);

        public static Vector2D operator -(Vector2D a) => new Vector2D(-a.X, -a.Y);

        public static Vector2D operator *(Vector2D a, Vector2D b) => new Vector2D(a.X * b.X, a.Y * b.Y);

        public static Vector2D operator *(Vector2D a, float b) => new Vector2D(a.X * b, a.Y * b);

        public static Vector2D operator *(float a, Vector2D b) => new Vector2D(a * b.X, a * b.Y);

        public static Vector2D operator /(Vector2D a, Vector2D b) => new Vector2D(a.X / b.X, a.Y / b.Y);

        public static Vector2D operator /(Vector2D a, float b) => new Vector2D(a.X / b, a.Y / b);

        public static bool operator ==(Vector2D a, Vector2D b) => a.Equals(b);

        public static bool operator !=(Vector2D a, Vector2D b) => !a.Equals(b);

        public bool Equals(Vector2D other) => X == other.X && Y == other.Y;

        public static bool Equals(in Vector2D a, in Vector2D b) => a.Equals(b);

        public override bool Equals(object obj) => obj is Vector2D other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public override string ToString() => $"{{X:{X} Y:{Y}}}";

        public static float Length(ref Vector2D value) => value.Length();
    }


    public struct Point : IEquatable<Point>
    {
        public int X;
        public int Y;


        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }


        public static Point Zero => new Point(0, 0);

        public static implicit operator Vector2D(Point point) => new Vector2D(point.X, point.Y);

        public static implicit operator Point(Vector2D vector) => new Point((int) vector.X, (int) vector.Y);

        public static bool operator ==(Point a, Point b) => a.Equals(b);

        public static bool operator !=(Point a, Point b) => !a.Equals(b);

        public bool Equals(Point other) => X == other.X && Y == other.Y;

        public override bool Equals(object obj) => obj is Point other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public override string ToString() => $"{{X:{X} Y:{Y}}}";
    }


    public struct Size : IEquatable<Size>
    {
        public int Width;
        public int Height;


        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }


        public Size(int side) : this(side, side)
        {
        }


        public Size(SizeF size) : this((int) size.Width, (int) size.Height)
        {
        }


        public static Size Empty => new Size(0, 0);

        public bool IsValueZero() => Width == 0 && Height == 0;

        public static bool IsValueZero(in Size size) => size.IsValueZero();

        public static bool Equals(in Size a, in Size b) => a.Equals(b);

        public Vector2D GetMidpoint() => new Vector2D(Width / 2f, Height / 2f);

        public SizeF ToSizeF() => new SizeF(Width, Height);

        public int GetArea() => Width * Height;

        public Rectangle ToRectangle() => new Rectangle(this);

        public static Size operator +(Size a, Size b) => new Size(a.Width + b.Width, a.Height + b.Height);

        public static Size operator -(Size a, Size b) => new Size(a.Width - b.Width, a.Height - b.Height);

        public static Size operator *(Size a, int b) => new Size(a.Width * b, a.Height * b);

        public static Size operator /(Size a, int b) => new Size(a.Width / b, a.Height / b);

        public static bool operator ==(Size a, Size b) => a.Equals(b);

        public static bool operator !=(Size a, Size b) => !a.Equals(b);

        public static implicit operator SizeF(Size size) => new SizeF(size.Width, size.Height);

        public bool Equals(Size other) => Width == other.Width && Height == other.Height;

        public override bool Equals(object obj) => obj is Size other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Width, Height);

        public override string ToString() => $"{{Width:{Width} Height:{Height}}}";
    }


    public struct SizeF : IEquatable<SizeF>
    {
        public float Width;
        public float Height;


        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }


        public SizeF(float side) : this(side, side)
        {
        }


        public SizeF(Size size) : this(size.Width, size.Height)
        {
        }


        public static SizeF Empty => new SizeF(0, 0);

        public Vector2D GetMidpoint() => new Vector2D(Width / 2, Height / 2);

        public Size ToSize() => new Size((int) Width, (int) Height);

        public static bool operator ==(SizeF a, SizeF b) => a.Equals(b);

        public static bool operator !=(SizeF a, SizeF b) => !a.Equals(b);

        public bool Equals(SizeF other) => Width == other.Width && Height == other.Height;

        public override bool Equals(object obj) => obj is SizeF other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Width, Height);

        public override string ToString() => $"{{Width:{Width} Height:{Height}}}";
    }


    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;


        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }


        public Rectangle(Size size) : this(0, 0, size.Width, size.Height)
        {
        }


        public Rectangle(Vector2D position, Size size) : this((int) position.X, (int) position.Y, size.Width, size.Height)
        {
        }


        public Rectangle(Point position, Size size) : this(position.X, position.Y, size.Width, size.Height)
        {
        }


        public static Rectangle Empty => new Rectangle(0, 0, 0, 0);

        public int Left => X;

        public int Top => Y;

        public Size Size() => new Size(Width, Height);

        public Vector2D Position() => new Vector2D(X, Y);

        public Vector2D GetMidpoint() => new Vector2D(X + Width / 2f, Y + Height / 2f);

        public int Bottom() => Y + Height;

        public int Right() => X + Width;

        public bool IsZero() => X == 0 && Y == 0 && Width == 0 && Height == 0;

        public bool IsEmpty() => Width == 0 || Height == 0;

        public bool Contains(Vector2D point) => point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;

        public static bool Contains(ref Rectangle rectangle, Vector2D point) => rectangle.Contains(point);

        public static void ToSize(in Rectangle rectangle, out Size size) => size = rectangle.Size();

        public static bool IsValueEmpty(in Rectangle rectangle) => rectangle.IsEmpty();

        public static bool operator ==(Rectangle a, Rectangle b) => a.Equals(b);

        public static bool operator !=(Rectangle a, Rectangle b) => !a.Equals(b);

        public static implicit operator RectangleF(Rectangle rectangle) => new RectangleF(rectangle);

        public bool Equals(Rectangle other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;

        public override bool Equals(object obj) => obj is Rectangle other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);

        public override string ToString() => $"{{X:{X} Y:{Y} Width:{Width} Height:{Height}}}";
    }


    public struct RectangleF : IEquatable<RectangleF>
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;


        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }


        public RectangleF(Rectangle rectangle) : this(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height)
        {
        }


        public RectangleF(Vector2D position, SizeF size) : this(position.X, position.Y, size.Width, size.Height)
        {
        }


        public static RectangleF Empty => new RectangleF(0, 0, 0, 0);

        public SizeF Size() => new SizeF(Width, Height);

        public Vector2D Position() => new Vector2D(X, Y);

        public Vector2D GetMidpoint() => new Vector2D(X + Width / 2, Y + Height / 2);

        public float Bottom() => Y + Height;

        public float Right() => X + Width;

        public float GetBottom() => Bottom();

        public float GetRight() => Right();

        public bool IsZero() => X == 0 && Y == 0 && Width == 0 && Height == 0;

        public bool IsEmpty() => Width == 0 || Height == 0;

        public bool Contains(Vector2D point) => point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;


        /// <summary>The smallest rectangle holding all the given points.</summary>
        public static RectangleF BoundingRectangle(params Vector2D[] points)
        {
            if (points.Length == 0)
            {
                return Empty;
            }

            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Vector2D point in points)
            {
                minX = MathF.Min(minX, point.X);
                minY = MathF.Min(minY, point.Y);
                maxX = MathF.Max(maxX, point.X);
                maxY = MathF.Max(maxY, point.Y);
            }

            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }


        /// <summary>The bounds of a rectangle moved by the origin, transformed and placed at the position.</summary>
        public static void BoundingRectangle(Vector2D position, Vector2D origin, Rectangle rectangle, Matrix2D transform, ref RectangleF result)
        {
            Vector2D Corner(float x, float y) => Matrix2D.Multiply(transform, new Vector2D(x - origin.X, y - origin.Y)) + position;

            result = BoundingRectangle(
                Corner(rectangle.X, rectangle.Y),
                Corner(rectangle.Right(), rectangle.Y),
                Corner(rectangle.Right(), rectangle.Bottom()),
                Corner(rectangle.X, rectangle.Bottom()));
        }


        public static Rectangle ToRectangle(RectangleF rectangle)
        {
            return new Rectangle((int) rectangle.X, (int) rectangle.Y, (int) rectangle.Width, (int) rectangle.Height);
        }


        public static void Union(ref RectangleF a, ref RectangleF b, out RectangleF result)
        {
            float x = MathF.Min(a.X, b.X);
            float y = MathF.Min(a.Y, b.Y);
            result = new RectangleF(x, y, MathF.Max(a.Right(), b.Right()) - x, MathF.Max(a.Bottom(), b.Bottom()) - y);
        }


        public static bool Equals(ref RectangleF a, ref RectangleF b) => a.Equals(b);


        public static bool operator ==(RectangleF a, RectangleF b) => a.Equals(b);

        public static bool operator !=(RectangleF a, RectangleF b) => !a.Equals(b);

        public bool Equals(RectangleF other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;

        public override bool Equals(object obj) => obj is RectangleF other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);

        public override string ToString() => $"{{X:{X} Y:{Y} Width:{Width} Height:{Height}}}";

        public Rectangle ToRectangle() => ToRectangle(this);
    }


    public struct Color : IEquatable<Color>
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;


        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte) r;
            G = (byte) g;
            B = (byte) b;
            A = (byte) a;
        }


        public Color(float r, float g, float b, float a = 1f)
            : this((int) (r * 255), (int) (g * 255), (int) (b * 255), (int) (a * 255))
        {
        }


        /// <summary>A packed 0xAARRGGBB value.</summary>
        public Color(uint packed)
            : this((int) ((packed >> 16) & 0xFF), (int) ((packed >> 8) & 0xFF), (int) (packed & 0xFF), (int) (packed >> 24))
        {
        }


        public Color(ColorF color) : this(color.R, color.G, color.B, color.A)
        {
        }


        public static Color White => new Color(255, 255, 255);

        public static Color Black => new Color(0, 0, 0);

        public static Color Transparent => new Color(0, 0, 0, 0);

        public static Color Red => new Color(255, 0, 0);

        public static Color Green => new Color(0, 255, 0);

        public static Color Blue => new Color(0, 0, 255);

        public static Color Gray => new Color(128, 128, 128);


        public static Color LinearInterpolation(Color from, Color to, float amount)
        {
            return new Color(
                (int) (from.R + (to.R - from.R) * amount),
                (int) (from.G + (to.G - from.G) * amount),
                (int) (from.B + (to.B - from.B) * amount),
                (int) (from.A + (to.A - from.A) * amount));
        }


        public static bool operator ==(Color a, Color b) => a.Equals(b);

        public static bool operator !=(Color a, Color b) => !a.Equals(b);

        public bool Equals(Color other) => R == other.R && G == other.G && B == other.B && A == other.A;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(R, G, B, A);

        public override string ToString() => $"{{R:{R} G:{G} B:{B} A:{A}}}";
    }


    public struct ColorF : IEquatable<ColorF>
    {
        public float R;
        public float G;
        public float B;
        public float A;


        public ColorF(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }


        public ColorF(Color color) : this(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f)
        {
        }


        public static ColorF Transparent => new ColorF(0, 0, 0, 0);

        public static ColorF White => new ColorF(1, 1, 1, 1);

        public bool Equals(ColorF other) => R == other.R && G == other.G && B == other.B && A == other.A;

        public override bool Equals(object obj) => obj is ColorF other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(R, G, B, A);
    }


    /// <summary>A 2D affine transform: [M11 M12; M21 M22] plus the translation (M31, M32).</summary>
    public struct Matrix2D
    {
        public float M11;
        public float M12;
        public float M21;
        public float M22;
        public float M31;
        public float M32;


        public Matrix2D(float m11, float m12, float m21, float m22, float m31, float m32)
        {
            M11 = m11;
            M12 = m12;
            M21 = m21;
            M22 = m22;
            M31 = m31;
            M32 = m32;
        }


        public static Matrix2D Identity => new Matrix2D(1, 0, 0, 1, 0, 0);

        public float A => M11;

        public float B => M12;

        public float C => M21;

        public float D => M22;

        public Vector2D Translation => new Vector2D(M31, M32);

        public float Determinant() => M11 * M22 - M12 * M21;


        public static Matrix2D Multiply(Matrix2D a, Matrix2D b)
        {
            return new Matrix2D(
                a.M11 * b.M11 + a.M12 * b.M21,
                a.M11 * b.M12 + a.M12 * b.M22,
                a.M21 * b.M11 + a.M22 * b.M21,
                a.M21 * b.M12 + a.M22 * b.M22,
                a.M31 * b.M11 + a.M32 * b.M21 + b.M31,
                a.M31 * b.M12 + a.M32 * b.M22 + b.M32);
        }


        /// <summary>Transforms a vector without the translation.</summary>
        public static Vector2D Multiply(Matrix2D m, Vector2D v)
        {
            return new Vector2D(v.X * m.M11 + v.Y * m.M21, v.X * m.M12 + v.Y * m.M22);
        }


        public static void Multiply(ref Matrix2D a, ref Matrix2D b, out Matrix2D result) => result = Multiply(a, b);


        public static Vector2D Transform(Vector2D v, Matrix2D m) => Multiply(m, v) + m.Translation;


        public static void Scale(ref Matrix2D m, float x, float y, out Matrix2D result)
        {
            result = Multiply(m, new Matrix2D(x, 0, 0, y, 0, 0));
        }


        public static Vector2D ExtractScale(Matrix2D m)
        {
            return new Vector2D((float) MathF.Sqrt(m.M11 * m.M11 + m.M12 * m.M12), (float) MathF.Sqrt(m.M21 * m.M21 + m.M22 * m.M22));
        }


        public static Matrix2D Invert(Matrix2D m)
        {
            float det = m.Determinant();
            if (det == 0)
            {
                return Identity;
            }

            float inv = 1 / det;
            return new Matrix2D(
                m.M22 * inv,
                -m.M12 * inv,
                -m.M21 * inv,
                m.M11 * inv,
                (m.M21 * m.M32 - m.M22 * m.M31) * inv,
                (m.M12 * m.M31 - m.M11 * m.M32) * inv);
        }


        public static void Invert(ref Matrix2D m, out Matrix2D result) => result = Invert(m);

        public static void Invert(float determinant, ref Matrix2D m, out Matrix2D result) => result = Invert(m);

        public static void Determinant(ref Matrix2D m, out float determinant) => determinant = m.Determinant();

        public static void Multiply(ref Matrix2D m, ref Vector2D v, out Vector2D result) => result = Multiply(m, v);

        public static Matrix2D operator *(Matrix2D a, Matrix2D b) => Multiply(a, b);

        public static void ExtractScale(ref Matrix2D m, out Vector2D result) => result = ExtractScale(m);

        public void ExtractScale(out Vector2D result) => result = ExtractScale(this);
    }


    /// <summary>The "no value" result of engine operations.</summary>
    public sealed class Unit
    {
        public static readonly Unit Nothing = new Unit();


        private Unit()
        {
        }


        public override string ToString() => "()";
    }


    public enum Direction
    {
        Horizontal,
        Vertical,
        X,
        Y,
        Right,
        Down
    }


    /// <summary>Time of one frame: what passed since the previous one, and since the start.</summary>
    public sealed class GameTime
    {
        public static readonly GameTime Zero = new GameTime(TimeSpan.Zero, TimeSpan.Zero);


        public GameTime(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            ElapsedTime = elapsedTime;
            TotalTime = totalTime;
        }


        public TimeSpan ElapsedTime { get; }

        public TimeSpan TotalTime { get; }

        public float ElapsedMilliseconds => (float) ElapsedTime.TotalMilliseconds;
    }


    public static class Time
    {
        public static DateTime Now => DateTime.Now;

        public static long UnixTimestamp => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>Time since the process started.</summary>
        public static TimeSpan SinceAppStart => DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime;
    }
}
