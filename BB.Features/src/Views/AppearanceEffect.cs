namespace BB.Features.Views
{
    /// <summary>
    /// The values start at 1, so default(AppearanceEffect), which is 0, is not a defined member.
    /// </summary>
    public enum AppearanceEffect
    {
        Animated = 1,
        Static = 2,
        ScaleUp = 3,
        Shake = 4,
        Animate = Animated,
        None = Static,
        // The legacy map's milestone view (BB.App Map/Views) names Animated so.
        Animation = Animated
    }
}
