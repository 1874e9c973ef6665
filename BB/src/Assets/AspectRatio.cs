/*
 * Holds named aspect ratios as float values, five predefined instances, and two checks that
 * compare a ratio with the smallest and largest of them.
 */
namespace BB.Assets
{
    public class AspectRatio
    {
        public string Name { get; }

        public float Ratio { get; }

        /// <summary>
        /// The comparison is strict. A Ratio of 1.25 gives true, while Aspect4X3 itself gives
        /// false.
        /// </summary>
        public bool LessThan4X3 => (double)this.Ratio < (double)AspectRatio.Aspect4X3.Ratio;

        /// <summary>
        /// Also strict, so Aspect19D5X9 itself gives false, while a Ratio of 2.2 gives true.
        /// </summary>
        public bool MoreThan19D5X9 => (double)this.Ratio > (double)AspectRatio.Aspect19D5X9.Ratio;

        public const float Ratio4X3 = 1.33333337f;
        public const float Ratio3X2 = 1.5f;
        public const float Ratio5X3 = 1.66666663f;
        public const float Ratio16X9 = 1.77866662f;
        public const float Ratio19D5X9 = 2.16533327f;
        /// <summary>
        /// Each Name comes from nameof, so it is the constant's identifier, such as "Ratio4X3", and
        /// not a display label.
        /// </summary>
        public static readonly AspectRatio Aspect4X3 = new AspectRatio(nameof(Ratio4X3), Ratio4X3);
        public static readonly AspectRatio Aspect3X2 = new AspectRatio(nameof(Ratio3X2), Ratio3X2);
        public static readonly AspectRatio Aspect5X3 = new AspectRatio(nameof(Ratio5X3), Ratio5X3);
        public static readonly AspectRatio Aspect16X9 = new AspectRatio(nameof(Ratio16X9), Ratio16X9);
        public static readonly AspectRatio Aspect19D5X9 = new AspectRatio(nameof(Ratio19D5X9), Ratio19D5X9);
        /// <summary>
        /// Static fields initialize in text order, so All is built after the five instances exist
        /// and holds no nulls. It lists them in ascending Ratio.
        /// </summary>
        public static readonly AspectRatio[] All = new AspectRatio[5]
        {
      AspectRatio.Aspect4X3,
      AspectRatio.Aspect3X2,
      AspectRatio.Aspect5X3,
      AspectRatio.Aspect16X9,
      AspectRatio.Aspect19D5X9
        };

        public AspectRatio(string name, float ratio)
        {
            this.Name = name;
            this.Ratio = ratio;
        }

        public override string ToString() => string.Format("Name: {0}, Ratio: {1}", this.Name, this.Ratio);
    }
}
