/*
 * Produces a colour that swings back and forth between two endpoints: each Animate call moves a
 * position by delta times speed, reverses direction at 0 and 1, and stores the interpolated colour
 * in Color.
 */
using SkiaSharp;

namespace lornerex.App.UI
{
    public class uiColorAnimator
    {
        public SKColor Color { get; private set; }

        private readonly SKColor colorA;
        private readonly SKColor colorB;
        private float position = 0;
        private float speed;
        private float direction = 1f;

        public uiColorAnimator(SKColor colorA, SKColor colorB, float speed = 1f)
        {
            this.colorA = colorA;
            this.colorB = colorB;
            this.speed = speed;
            Color = colorA;
        }

        public void Animate(float delta)
        {
            position += delta * speed * direction;

            // Overshoot is clamped and the direction flipped. For example, with speed 1, position
            // 0.9 and delta 0.3 gives 1.2, which is stored as 1 and then heads back down.
            if (position >= 1f)
            {
                position = 1f;
                direction = -1f;
            }
            else if (position <= 0f)
            {
                position = 0f;
                direction = 1f;
            }

            Color = Lerp(colorA, colorB, position);
        }

        private static SKColor Lerp(SKColor a, SKColor b, float t)
        {
            // Each channel is truncated to a byte. With t between 0 and 1 it stays between the
            // endpoints: Red 0 to 200 at t 0.5 gives 100.
            return new SKColor(
                (byte)(a.Red + (b.Red - a.Red) * t),
                (byte)(a.Green + (b.Green - a.Green) * t),
                (byte)(a.Blue + (b.Blue - a.Blue) * t),
                (byte)(a.Alpha + (b.Alpha - a.Alpha) * t)
            );
        }
    }
}
